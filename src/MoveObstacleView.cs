/*
 * Obstacle that sits at initializePos when enabled and, once the player comes within 7 units,
 * eases toward activePos every frame.
 */
using UnityEngine;

public class MoveObstacleView : MonoBehaviour
{
    public Vector3 initializePos;
    public Vector3 activePos;

    private bool isToShow = true;

    void OnEnable()
    {
        isToShow = false;
        transform.localPosition = initializePos;
    }

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(Controllers.self.playerController.playerView.transform.position, transform.position);

        // The flag latches: once set, it stays true even if the player moves away, until the next
        // OnEnable.
        if (distanceToPlayer < 7)
        {
            isToShow = true;
        }

        if(isToShow)
        {
            // Lerping by deltaTime/0.2 covers a fixed share of the remaining gap each frame, so
            // the motion slows near activePos; at 60 fps that share is about 8%.
            transform.localPosition = Vector3.Lerp(transform.localPosition, activePos, Time.deltaTime / 0.2f);
        }
    }
}
