/*
 * Sets up a vertically scrolling grid. CreatePanels, run from Reset in the editor, stretches this
 * rect over its parent and adds a content object that fills it. That object gets a GridLayoutGroup
 * to arrange its children and a ContentSizeFitter that grows its height to fit them, and it
 * becomes the ScrollRect content. MoveTo scrolls the content to a given item.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(ScrollRectExtended))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Mask))]
public class VerticalScrollGridLayoutGroup : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public RectTransform scrollPanel;

    [SerializeField]
    [HideInInspector]
    GameObject putItemsUnderThisObject;

    void Reset()
    {
        if (scrollPanel == null)
        {
            CreatePanels();
        }
    }

    public void CreatePanels()
    {
        var rectTransform = GetComponent<RectTransform>();
        rectTransform.anchorMax = new Vector2(1f,1f); //edit: values are required to fit parent-container
        rectTransform.anchorMin = new Vector2(0f,0f);
        rectTransform.transform.localPosition = Vector3.zero;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;

        // Checking both fields keeps repeated calls from building a second content object.
        if (scrollPanel == null && !putItemsUnderThisObject)
        {
            putItemsUnderThisObject = new GameObject();
            var scrollPanelRect = putItemsUnderThisObject.AddComponent<RectTransform>();
            
            putItemsUnderThisObject.transform.parent = this.transform;
            scrollPanelRect.anchorMax = new Vector2(1f,1f);
            scrollPanelRect.anchorMin = new Vector2(0f,0f);
            scrollPanelRect.offsetMin = Vector2.zero;
            scrollPanelRect.offsetMax = Vector2.zero;
            // A top-centre pivot keeps the top edge fixed, so extra height from the fitter extends
            // downward.
            scrollPanelRect.pivot = new Vector2(0.5f, 1);
            putItemsUnderThisObject.transform.localScale = Vector3.one;
            putItemsUnderThisObject.transform.localPosition = Vector3.zero;
            putItemsUnderThisObject.name = "PutItemsUnderThisObject";

            var sizeFitter = putItemsUnderThisObject.AddComponent<ContentSizeFitter>();
            sizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;

            var grid = putItemsUnderThisObject.AddComponent<GridLayoutGroup>();
            grid.childAlignment = TextAnchor.UpperCenter;
            
            scrollPanel = putItemsUnderThisObject.GetComponent<RectTransform>();
        }

        var scrollRect = GetComponent<ScrollRect>();
        scrollRect.horizontal = false;
        scrollRect.content = scrollPanel;

        var image = GetComponent<Image>();
        image.color = new Color(0, 0, 0, 0.3f);
    }

    /// <summary>
    /// Moves only y: an item at local y −300 puts the content at y 300, and x is left unchanged.
    /// </summary>
    public void MoveTo(GameObject item)
    {
        Vector2 itemPosition = item.transform.localPosition;
        Vector2 panelPosition = putItemsUnderThisObject.transform.localPosition;

        panelPosition.y = -itemPosition.y;
        putItemsUnderThisObject.transform.localPosition = panelPosition;
    }
}
