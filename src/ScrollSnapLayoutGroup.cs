/*
 * Lays out the active direct children of an inner panel as a snapping list along one axis and
 * reports which item is nearest a centre marker. In the editor, Reset builds the panel, the marker
 * and the ScrollRect settings. Awake calls Initialize, which collects the items, places them
 * spacing apart and measures their gap. Each Update re-lays out the items when spacing or
 * scrollType change in the inspector and measures every item's distance to the marker. It then
 * scales the nearest toward selectedSize and the rest toward deselectedSize, raises OnSelect when
 * the nearest changes and, when no drag is active, eases the panel so that item meets the marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs in the editor too; the required Image and Mask clip the items to this rectangle.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(ScrollRectExtended))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Mask))]
public class ScrollSnapLayoutGroup : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    #region Attributes and Properties

    /// <summary>
    /// The content the ScrollRect moves; its direct children are the items. CreateAllPanels creates
    /// it when it is empty.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    RectTransform scrollPanel;

    /// <summary>
    /// A marker created at this object's local origin; item distances are measured from its world
    /// position.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    Transform centerTransform;

    public List<GameObject> items = new List<GameObject>();

    public ScrollType scrollType;

    float[] distance;

    bool isDragging;

    /// <summary>
    /// Gates selection in Update; it is false with fewer than two items or after a destroyed item
    /// is found.
    /// </summary>
    bool initializeDone;

    float itemDistance;

    int minItemNum;

    [HideInInspector]
    public GameObject selectedObject;

    /// <summary>
    /// The spacing last applied; Update re-lays out the items whenever the inspector value differs
    /// from it.
    /// </summary>
    float currentSpacing;

    public float spacing = 150;

    public float selectedSize = 2;

    public float deselectedSize = 1;

    /// <summary>
    /// Defaults to Horizontal, so a list set to Verical is re-laid out on its first Update.
    /// </summary>
    private ScrollType currentScrollType;

    /// <summary>
    /// The same object as scrollPanel when CreateAllPanels made it; the spacing methods and MoveTo
    /// move it directly.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    GameObject putItemsUnderThisObject;
    
    private Camera cam;

    public float offsetToHideItems = 50;

    #endregion
    
    public delegate void Select(GameObject item);
    public event Select OnSelect;

    public enum ScrollType
    {
        Horizontal,
        Verical
    };

    #region  MonoBehaviour

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; outside play mode this
    /// builds the hierarchy.
    /// </summary>
    void Reset()
    {
        if (!Application.isPlaying)
        {
            CreateAllPanels();
        }
    }

    void Awake()
    {
        Initialize();
    }

    #endregion

    private bool IsOutOfScreen(GameObject item)
    {
        var screenPos = cam.WorldToScreenPoint(item.transform.position);

        if (screenPos.x - offsetToHideItems > Screen.width || screenPos.x + offsetToHideItems < 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stretches this rect over its parent and creates the content panel and the centre marker only
    /// if they are missing. It then sets the ScrollRect to scroll on one axis with no inertia, so
    /// after release only the snap moves the panel.
    /// </summary>
    void CreateAllPanels()
    {
        var rectTransform = GetComponent<RectTransform>();
        rectTransform.anchorMax = new Vector2(1f,1f); //edit: values are required to fit parent-container
        rectTransform.anchorMin = new Vector2(0f,0f);
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;

        if (scrollPanel == null)
        {
            putItemsUnderThisObject = new GameObject();

            var scrollPanelRect =
                putItemsUnderThisObject.AddComponent<RectTransform>();

            putItemsUnderThisObject.transform.parent = this.transform;
            
            scrollPanelRect.anchorMax = new Vector2(0.5f,0.5f);
            scrollPanelRect.anchorMin = new Vector2(0.5f,0.5f);
            scrollPanelRect.rect.Set(0,0,100,100);
            putItemsUnderThisObject.transform.localScale = Vector3.one;
            putItemsUnderThisObject.transform.localPosition = Vector3.zero;
            putItemsUnderThisObject.name = "PutItemsUnderThisObject";
            scrollPanel = putItemsUnderThisObject.GetComponent<RectTransform>();
        }

        if (centerTransform == null)
        {
            //Center Transform
            var centerObject = new GameObject();
            centerObject.AddComponent<RectTransform>();
            centerObject.name = "CenterTransform";
            centerObject.transform.parent = this.transform;
            centerObject.transform.localPosition = Vector3.zero;
            centerObject.transform.localScale = Vector3.one;
            centerTransform = centerObject.transform;
        }

        var scrollRect = GetComponent<ScrollRect>();

        if (scrollType == ScrollType.Horizontal)
        {
            scrollRect.horizontal = true;
            scrollRect.vertical = false;
        }
        else
        {
            scrollRect.horizontal = false;
            scrollRect.vertical = true;
        }

        scrollRect.content = scrollPanel;
        scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        scrollRect.inertia = false;

        var image = GetComponent<Image>();
        // A semi-transparent backdrop; the Image also serves as the raycast target for drags.
        image.color = new Color(0, 0, 0, 0.3f);
    }

    /// <summary>
    /// Collects the items first, because the spacing and distance methods read the items list.
    /// </summary>
    void Initialize()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }   
        
        initializeDone = false;
        //Set Items
        SetItems();

        switch (scrollType)
        {
            case ScrollType.Horizontal:
                SetHorizontalSpacing();
                SetHorizontalDistance();
                break;
            case ScrollType.Verical:
                SetVerticalSpacing();
                SetVerticalDistance();
                break;
        }

    }

    private void SetVerticalSpacing()
    {
        float position = 0;

        putItemsUnderThisObject.transform.localPosition = Vector3.zero;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition = new Vector2(0, position);
            position += spacing;
        }

        currentSpacing = spacing;      
    }

    /// <summary>
    /// Resets the panel to zero and puts item i at x = i·spacing: spacing 150 gives 0, 150 and 300,
    /// and a negative spacing runs leftwards.
    /// </summary>
    private void SetHorizontalSpacing()
    {
        float position = 0;

        putItemsUnderThisObject.transform.localPosition = Vector3.zero;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.localPosition = new Vector2(position, 0);
            position += spacing;
        }

        currentSpacing = spacing;
    }

    /// <summary>
    /// Needs two items; itemDistance is the absolute y gap between the first two, for example 150.
    /// </summary>
    private void SetVerticalDistance()
    {
        if (items.Count > 1)
        {
            distance = new float[items.Count];
            itemDistance = Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.y - items[0].GetComponent<RectTransform>().anchoredPosition.y);
            initializeDone = true;
        }else
        {
            initializeDone = false;
        }
    }

    private void SetHorizontalDistance()
    {
        if (items.Count > 1)
        {
            distance = new float[items.Count];
            itemDistance = Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.x - items[0].GetComponent<RectTransform>().anchoredPosition.x);
            initializeDone = true;
        }
        else
        {
            initializeDone = false;
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns the panel itself and deeper descendants, so the parent
    /// test keeps only direct children, in hierarchy order. It skips inactive objects by default,
    /// so hidden items are not collected.
    /// </summary>
    void SetItems()
    {
        var array = scrollPanel.GetComponentsInChildren<Transform>();
        items.Clear();

        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].parent == scrollPanel)
            {
                items.Add(array[i].gameObject);
            }
        }
    }

    int GetItemCount()
    {
        var array = scrollPanel.GetComponentsInChildren<Transform>();

        int count = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].parent == scrollPanel)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Re-initializes only when the child count changes; reordering children without changing the
    /// count is not detected.
    /// </summary>
    public void RefreshList()
    {
        if (GetItemCount() != items.Count)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Places the panel at minus the item's local position, so the item sits at this object's
    /// origin, where centerTransform is created: an item at (300, 0) puts the panel at (−300, 0).
    /// </summary>
    public void MoveTo(GameObject item)
    {
        Vector3 localPosition = item.transform.localPosition;
        Vector3 putItemsUnderThisObjectPosition = putItemsUnderThisObject.transform.localPosition;

        putItemsUnderThisObjectPosition.x = -localPosition.x;
        putItemsUnderThisObjectPosition.y = -localPosition.y;

        putItemsUnderThisObject.transform.localPosition = putItemsUnderThisObjectPosition;
    }

    void Update()
    {
        // In the editor, children that are added or removed are picked up each frame.
        if (!Application.isPlaying)
        {
            RefreshList();
        }

        if (currentSpacing != spacing)
        {
            switch (scrollType)
            {
                case ScrollType.Verical:
                    SetVerticalSpacing();
                    SetVerticalDistance();
                    break;
                case ScrollType.Horizontal:
                    SetHorizontalSpacing();
                    SetHorizontalDistance();
                    break;
            }
        }

        // An axis change switches the ScrollRect's scrolling direction and re-lays out the items
        // along the new axis.
        if (currentScrollType != scrollType)
        {
            initializeDone = false;

            switch (scrollType)
            {
                case ScrollType.Verical:
                    GetComponent<ScrollRect>().horizontal = false;
                    GetComponent<ScrollRect>().vertical = true;
                    //Set Vertical spacing between panels

                    SetVerticalSpacing();

                    //Set Vertical distance between panels
                    SetVerticalDistance();
                    break;
                case ScrollType.Horizontal:
                    GetComponent<ScrollRect>().horizontal = true;
                    GetComponent<ScrollRect>().vertical = false;
                    //Set Horizontal spacing between panels
                    SetHorizontalSpacing();

                    //Set Horizontal distance between panels
                    SetHorizontalDistance();
                    break;
            }
          
            currentScrollType = scrollType;
        }

        if (initializeDone)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // A destroyed item compares false here; selection then stops until Initialize runs
                // again.
                if (items[i])
                {
                    if (scrollType == ScrollType.Verical)
                    {
                        distance[i] = Mathf.Abs(centerTransform.position.y - items[i].transform.position.y);
                    }
                    else
                    {
                        distance[i] = Mathf.Abs(centerTransform.position.x - items[i].transform.position.x);
                    }
                }
                else
                {
                    initializeDone = false;
                    break;
                }
            }
        }


        if (initializeDone)
        {
            float minDistance = Mathf.Min(distance);

            for (int i = 0; i < items.Count; i++)
            {
                // Hiding only happens in play mode; in the editor every item is kept active.
                if (Application.isPlaying && IsOutOfScreen(items[i]))
                {
                    if (items[i].activeSelf)
                    {
                        items[i].SetActive(false);
                        return;
                    }
                }
                else if (!items[i].activeSelf)
                {
                    items[i].SetActive(true);
                }

                // An exact match with the minimum picks the nearest item; OnSelect fires only when
                // that item differs from selectedObject.
                if (minDistance == distance[i])
                {
                    minItemNum = i;

                    if (OnSelect!= null && selectedObject!= items[i])
                    {
                        selectedObject = items[i];
                        OnSelect(items[i]);
                    }

                    items[i].transform.localScale = Vector3.Lerp(items[i].transform.localScale, new Vector3(selectedSize, selectedSize, selectedSize), 10 * Time.deltaTime);
                }
                else
                {
                    items[i].transform.localScale = Vector3.Lerp(items[i].transform.localScale, new Vector3(deselectedSize, deselectedSize, deselectedSize), 10 * Time.deltaTime);
                }
            }

            if (!isDragging)
            {
               
                // The sign follows the layout direction: with spacing 150, item 2 gives −300, and
                // with spacing −150 it gives +300. Both bring item 2 to the panel parent's origin.
                LerpToItem(minItemNum * ((spacing < 0 ? 1 : -1) * itemDistance));
            }
        }
    }

    /// <summary>
    /// Eases only the scrolling axis, at 10·deltaTime, which is about a sixth of the remaining gap
    /// per frame at 60 fps; Mathf.Lerp clamps t at 1.
    /// </summary>
    void LerpToItem(float position)
    {
        if (scrollType == ScrollType.Verical)
        {
            var newY = Mathf.Lerp(scrollPanel.anchoredPosition.y, position, Time.deltaTime * 10f);
            var newPos = new Vector2(scrollPanel.anchoredPosition.x, newY);

            scrollPanel.anchoredPosition = newPos;
        }
        else
        {
            var newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * 10f);
            var newPos = new Vector2(newX, scrollPanel.anchoredPosition.y);

            scrollPanel.anchoredPosition = newPos;
        }
    }


    /// <summary>
    /// The flag pauses the snap while the pointer drags.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
    }
}
