/*
 * Runs a horizontal snapping carousel. Create builds a holder with a ScrollRect, a content panel
 * and cloned items, then attaches this component. Start spreads the items by padding and measures
 * the gap between them. Each Update settles focus, finds the item whose world x is nearest the
 * holder's, enlarges it and shrinks the others, and hides items past the screen edges. Unless a
 * drag is active, it then eases the panel so that item reaches the holder's origin. The drag
 * handlers and BeginDrag/EndDrag share one flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScrollRectSnap : MonoBehaviour,   IBeginDragHandler, IEndDragHandler
{
    public delegate void Deselect(GameObject item);

    public delegate void Initialize();

    public delegate void PanelSelect();

    public delegate void Select(GameObject item);

    #region Events

    public event Initialize OnInitialized;

    public event PanelSelect OnPanelSelect;

    /// <summary>
    /// Raised only when the nearest item differs from lastSelectedItem, so it does not repeat each
    /// frame for the same item.
    /// </summary>
    public event Select OnSelect;

    public event Deselect OnDeselect;

    #endregion

    public RectTransform itemHolderRectTransform;

    public RectTransform scrollPanel;

    public GameObject[] items;

    public float[] distance;

    private bool isDragging;

    public Vector2 padding = new Vector2(200, 0);

    public float selectedItemZposition = 300;

    public float selectedSize = 2;

    public float rotateSpeed = 20f;

    /// <summary>
    /// When true, CheckFocus returns before touching isFocus, so whatever value isFocus holds stays
    /// in force.
    /// </summary>
    public bool alwaysInFocus = true;

    /// <summary>
    /// While false, no item counts as nearest: all shrink toward 0.5, no OnSelect fires, and the
    /// snap keeps aiming at the last chosen item.
    /// </summary>
    public bool isFocus = true;

    public float offsetToHideItems = 50;

    private int itemDistance;

    private int minItemNum;

    private Camera cam;

    public GameObject lastSelectedItem;
    private GameObject lastDeselctedItem;

	/// <summary>
	/// Builds ItemHolder, scaled by itemHolderSize, under the canvas, with ScrollPanel under it and
	/// one clone per prefab under the panel, all at local zero. Subscribe to the returned
	/// component's events before its first Start, because OnInitialized is raised only there.
	/// </summary>
	public static ScrollRectSnap Create(List<GameObject> items, Canvas canvas,Vector3 itemHolderSize)
    {
        var scale = Vector3.one;

        //Setup up item holder
        var itemHolder = new GameObject();
        itemHolder.name = "ItemHolder";
        itemHolder.transform.parent = canvas.transform;
        itemHolder.transform.localPosition = Vector3.zero;   
        itemHolder.transform.localScale = itemHolderSize;

        //Setup up scroll panel
        var scrollPanel = new GameObject();
        scrollPanel.name = "ScrollPanel";
        scrollPanel.transform.parent = canvas.transform;  
        scrollPanel.transform.localScale = scale;
        scrollPanel.transform.parent = itemHolder.transform;  
        scrollPanel.transform.localPosition = Vector3.zero;  
      

        //Create all items under scroll panel
        var panels = new GameObject[items.Count];

        for (var x = 0; x < items.Count; x++)
        {
            var item = Instantiate(items[x]);
            item.name = items[x].name;
            item.transform.parent = scrollPanel.transform;
            item.transform.localScale = scale;
            item.transform.localPosition = Vector3.zero;
            panels[x] = item;
        }

        var itemHolderRect = itemHolder.AddComponent<RectTransform>();
        itemHolderRect.anchorMax = scale;
        itemHolderRect.anchorMin = new Vector2(0, 0);
        itemHolderRect.rect.Set(0,0,0,0);

		var scrollPanelRect = scrollPanel.AddComponent<RectTransform>();
		scrollPanelRect.anchorMax = new Vector2(0.5f,0.5f);
		scrollPanelRect.anchorMin = new Vector2(0.5f,0.5f);
		scrollPanelRect.rect.Set(0,0,100,100);

        //Set up scroll rect
        var scrollRect = itemHolder.AddComponent<ScrollRect>();
        scrollRect.content = scrollPanelRect;
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		scrollRect.vertical = false;

        //Setup up image for raycast target
        var image = itemHolder.AddComponent<Image>();
        var color = image.color;
        color.a = 0f;
        image.color = color;

        //Setup up script
        var sc = itemHolder.AddComponent<ScrollRectSnap>();
        sc.scrollPanel = scrollPanelRect;
        sc.items = panels;
        sc.itemHolderRectTransform = itemHolderRect;

        return sc;
    }

    private void Awake()
    {
        cam = Camera.main;
    }

    private void Start()
    {
        SetPadding();
        // Zero deceleration stops the ScrollRect's own motion on release, leaving the snap lerp as
        // the only thing moving the panel.
        GetComponent<ScrollRect>().decelerationRate = 0;
        distance = new float[items.Length];
        // Needs at least two items, since items[1] is read directly.
        itemDistance = (int) Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.x -
                                       items[0].GetComponent<RectTransform>().anchoredPosition.x);
    }

    /// <summary>
    /// Leaves item 0 in place and puts item i at x = i·padding.x, adding i·padding.y to its own y;
    /// with padding (200, 0), items 1, 2 and 3 go to x 200, 400 and 600.
    /// </summary>
    private void SetPadding()
    {
        var currentPos = padding;

        for (int i = 1; i < items.Length; i++)
        {
            items[i].transform.localPosition = new Vector2(currentPos.x,
                items[i].transform.localPosition.y + currentPos.y);

            currentPos += padding;
        }

        OnInitialized?.Invoke();
    }

    private void Update()
    {
        CheckFocus();

        for (int i = 0; i < items.Length; i++)
        {
            distance[i] = Mathf.Abs(transform.position.x - items[i].transform.position.x);
        }

        var minDistance = Mathf.Min(distance);

        for (var y = 0; y < items.Length; y++)
        {
            if (IsOutOfScreen(items[y]))
            {
                if (items[y].activeSelf)
                {
                    items[y].SetActive(false);
                    return;
                }
            }
            else if (!items[y].activeSelf)
            {
                items[y].SetActive(true);
            }

            // Exact equality with the minimum marks the nearest item; if two items tie, the later
            // index ends up in minItemNum.
            if (minDistance == distance[y] && isFocus)
            {
                minItemNum = y;

                items[y].transform.localScale = Vector3.Lerp(items[y].transform.localScale,
                    new Vector3(selectedSize, selectedSize, selectedSize), 20f * Time.deltaTime);

                if (OnSelect != null && lastSelectedItem != items[y])
                {
                    lastSelectedItem = items[y];
                    OnSelect(items[y]);
                }
            }
            else
            {
                items[y].transform.localScale = Vector3.Lerp(items[y].transform.localScale,
                    new Vector3(0.5f, 0.5f, 0.5f), 20f * Time.deltaTime);

                if (OnDeselect != null)
                {
                    OnDeselect(items[y]);
                }
            }
        }

        if (!isDragging)
        {
            // The target is minus the item's offset: item 3 with itemDistance 200 gives −600,
            // which moves the panel so the item at x 600 meets the holder's origin.
            LerpToItem(minItemNum * -itemDistance);
        }
    }

    /// <summary>
    /// Converts the world position to screen pixels with the main camera and tests only x: on a
    /// 1080-pixel-wide screen with offset 50, an x above 1130 or below −50 counts as off screen.
    /// </summary>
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
    /// A press on the holder clears the remembered selection and raises OnPanelSelect. Unless
    /// alwaysInFocus is set, isFocus is then true only on a frame whose press hits some UI element,
    /// and false on every other frame.
    /// </summary>
    private void CheckFocus()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            var arrayRay = new List<RaycastResult>();

            EventSystem.current.RaycastAll(eventData, arrayRay);

            if (arrayRay.Count > 0)
            {
                for (var i = 0; i < arrayRay.Count; i++)
                {
                    if (arrayRay[i].gameObject != gameObject) continue;

                    if (OnPanelSelect != null)
                    {
                        // Clearing lastSelectedItem lets the next Update raise OnSelect again for
                        // the current nearest item; this only happens when OnPanelSelect has
                        // subscribers.
                        lastDeselctedItem = null;
                        lastSelectedItem = null;
                        OnPanelSelect();
                    }

                    return;
                }
            }
        }

        if (alwaysInFocus) return;

        if (Input.GetMouseButtonDown(0))
        {
            var eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            var arrayRay = new List<RaycastResult>();

            EventSystem.current.RaycastAll(eventData, arrayRay);

            if (arrayRay.Count > 0)
            {
                isFocus = true;
                return;
            }
        }

        isFocus = false;
    }

    void Rotate(GameObject g)
    {
        g.transform.Rotate(transform.up, rotateSpeed * Time.deltaTime);
    }


    void LerpToItem(int position)
    {
        // Mathf.Lerp clamps t to 1, so when deltaTime exceeds 0.05 the panel jumps straight to the
        // target.
        var newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * 20f);
        var newPos = new Vector2(newX, scrollPanel.anchoredPosition.y);

        scrollPanel.anchoredPosition = newPos;
    }
    /// <summary>
    /// Public counterparts of the drag handlers, for callers that drive dragging themselves.
    /// </summary>
    public void BeginDrag()
    {
        isDragging = true;
    }

    public void EndDrag()
    {
        isDragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;
    }
}
