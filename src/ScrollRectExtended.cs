using UnityEngine.UI;

/// <summary>
/// The ScrollRect that the snapping and grid layout groups require on their object.
/// </summary>
public class ScrollRectExtended : ScrollRect
{
}
