/*
 * Editor-time baker that runs whenever the object is enabled outside Play mode. It fills the
 * sibling PlatformSetView's platform and ruby arrays from the children, and records each
 * platform's start position and the side on which the next platform lies.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GetCell : MonoBehaviour 
{
	void OnEnable ()
	{
		// This runs only in the editor outside Play mode, so at runtime the arrays and the
		// recorded values are whatever was last baked.
		if(!Application.isPlaying)
		{
			PlatformSetView psv = GetComponent<PlatformSetView>();
			// Children come in hierarchy order, so the next array entry is the next platform only
			// if the hierarchy is laid out in path order.
			psv.platformInfos = gameObject.GetComponentsInChildren<PlatformInfo>();

			for(int i = 0; i < psv.platformInfos.Length; i++)
			{
			    psv.platformInfos[i].initialPosition = psv.platformInfos[i].transform.localPosition;

                // The side comes from the next entry's local x: negative gives LEFT and positive
                // gives RIGHT. The last entry, or a next entry at exactly x 0, gets MIDDLE; for
                // example, a next platform at x -1.5 gives LEFT.
                if (i + 1 != psv.platformInfos.Length && psv.platformInfos[i + 1].transform.localPosition.x < 0)
                {
                    psv.platformInfos[i].nextPlatformPosition = PlatformPosition.LEFT;
                }
                else if (i + 1 != psv.platformInfos.Length && psv.platformInfos[i + 1].transform.localPosition.x > 0)
                {
                    psv.platformInfos[i].nextPlatformPosition = PlatformPosition.RIGHT;
                }
                else
                {
                    psv.platformInfos[i].nextPlatformPosition = PlatformPosition.MIDDLE;
                }
			}

			psv.rubyViews = GetComponentsInChildren<RubyView>();
        }
	}
}
