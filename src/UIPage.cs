/*
 * Relays page lifecycle events to sibling components by message: OnUIEnable on start, and
 * OnUIDisabling with a completion callback when Hide is called.
 */
using UnityEngine;

public class UIPage : MonoBehaviour
{
    void Start()
    {
        SendMessage("OnUIEnable", SendMessageOptions.DontRequireReceiver);
    }

    public void Hide(System.Action<bool> isFinished = null) {
        // A null callback is replaced with an empty one so that receivers can always invoke it. If
        // no component receives the message, it is dropped and the callback never runs.
        SendMessage ("OnUIDisabling", isFinished ?? delegate { },
            SendMessageOptions.DontRequireReceiver);

    }
}
