/*
 * A chunk of platforms that decides which rubies to show each time it is enabled, and hands itself
 * back to the platform controller once the camera has passed it.
 */
using UnityEngine;

public class PlatformSetView : MonoBehaviour
{
    public PlatformInfo[] platformInfos;
    public RubyView[] rubyViews;
    public float size;

    void OnEnable()
    {
        for(int i = 0; i < rubyViews.Length; i++)
        {
            // Each ruby shows with odds of 1 in 5, because Random.Range(0, 5) returns 0 to 4.
            rubyViews[i].gameObject.SetActive(Random.Range(0, 5) == 0); 
        }
    }

    void Update()
    {
        // The last array entry is treated as the farthest platform. The set is released once the
        // camera parent is more than 10 units past it on z.
        if (Controllers.self.cameraController.camParent.position.z > platformInfos[platformInfos.Length - 1].transform.position.z + 10)
        {
            Controllers.self.platformController.Deactivate(gameObject);
        }
    }
}
