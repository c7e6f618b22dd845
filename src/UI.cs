/*
 * Switches full-screen pages on one canvas, one page at a time, with an optional fading loading
 * panel between them. Show starts ShowingUI, which fades the panel in and has HideCurrentPage
 * animate and, by default, destroy the current page. It then instantiates the new page and fades
 * the panel out. The isLoading flag blocks another Show until the new page is in place.
 * previousActivePage is set from the pages list, so callers can tell which page a page was opened
 * from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public static UI Instance;

    public Canvas UICanvas;

    public Image iLoadingPanel;

    public GameObject menuPrefab;
    public GameObject gamePlayPrefab;
    public GameObject gameOverPrefab;
    public GameObject purchasePrefab;

    public GameObject previousActivePage;
    public GameObject currentActivePage;

    /// <summary>
    /// Filled by InitPages with the page prefab fields that are assigned.
    /// </summary>
    public List<GameObject> pages = new List<GameObject>();

    public bool isLoading;

    #region MonoBehaviour
    void Awake()
    {
        if (Instance == null)
            Instance = this;

        InitPages();
    }

    void Start()
    {

    }
    #endregion

    #region Private Methods
    void InitPages()
    {
        // A page placed in the scene beforehand gets the UIPage component that HideCurrentPage
        // relies on.
        if (currentActivePage)
            currentActivePage.AddComponent<UIPage>();

        Type objType = this.GetType();
        var debugFields = objType.GetFields();
        foreach (var fieldItr in debugFields)
        {
            var fieldInfo = fieldItr.ToString();


            try
            {
                // Field text takes the form of the type name, a space, then the field name, and
                // for a GameObject field that prefix is 23 characters, so this leaves the field
                // name, such as menuPrefab. Any other field gives a shorter or wrong name, which
                // throws inside the try and is skipped.
                var componentName = fieldInfo.Remove(0, 23);
                var objValue = (GameObject)this.GetType().GetField(componentName).GetValue(this);

                if (objValue)
                {
                    // The two tracking fields are excluded so the list holds only prefabs.
                    if (componentName != "currentActivePage" && componentName != "previousActivePage")
                        pages.Add(objValue);

                }

            }
            catch (Exception)
            {

            }
        }

    }
    #endregion

    #region Public Methods
    public void Show(GameObject UIPagePrefab, bool isToDestroy = true, bool isToShowLoadingPanel = true)
    {
        // Calls are ignored while a page switch is in progress.
        if (isLoading == true) return;
        StartCoroutine(ShowingUI(UIPagePrefab, isToDestroy, isToShowLoadingPanel));
    }

    public void Hide(Action<bool> isFinished, bool isToDestroy = true)
    {
        HideCurrentPage(isToDestroy, isFinished);

    }
    #endregion

    #region Private Methods
    IEnumerator ShowingUI(GameObject UIPagePrefab, bool isToDestroy = true, bool isToShowLoadingPanel = true)
    {
        isLoading = true;
        if (isToShowLoadingPanel)
        {
            iLoadingPanel.gameObject.SetActive(true);
            yield return StartCoroutine(FadeTo(iLoadingPanel, 1f, 0.2f));
        }

        HideCurrentPage(isToDestroy,(bool isHidden) => {
            GameObject obj = Instantiate(UIPagePrefab);
            obj.transform.parent = UICanvas.transform;
            obj.transform.localScale = UIPagePrefab.transform.localScale;

            // Zero offsets stretch the page to fill the canvas.
            obj.GetComponent<RectTransform>().offsetMax = Vector3.zero;
            obj.GetComponent<RectTransform>().offsetMin = Vector3.zero;

            obj.transform.localRotation = UIPagePrefab.transform.localRotation;
            obj.transform.localPosition = Vector3.zero;
            obj.gameObject.AddComponent<UIPage>();
            // Renaming to the prefab's name drops the clone suffix, which the name matching in
            // HideCurrentPage and Navigation.Back depends on.
            obj.name = UIPagePrefab.name;

            currentActivePage = obj;

            isLoading = false;

            // This runs even when the panel was not shown, fading it from its current alpha to
            // zero and then hiding it.
            StartCoroutine(HideLoadingPanel());

        });

        yield return null;
    }

    IEnumerator HideLoadingPanel()
    {
        yield return StartCoroutine(FadeTo(iLoadingPanel, 0f, 0.2f));
        iLoadingPanel.gameObject.SetActive(false);
    }

    void HideCurrentPage(bool isToDestroy ,Action<bool> isHidden =null)
    {
        if (currentActivePage)
        {
            for (int i = 0, size = pages.Count; i < size; i++)
            {
                // previousActivePage ends up holding the prefab with the same name, not the page
                // instance being hidden.
                if (currentActivePage.name == pages[i].name)
                {
                    previousActivePage = pages[i];
                    break;
                }
            }

            currentActivePage.GetComponent<UIPage>().Hide((bool isFinished) =>
            {
                // Destroy runs after the hide animation; with isToDestroy false, the page object
                // is kept.
                if (isToDestroy)
                    Destroy(currentActivePage);

                if (isHidden != null)
                    isHidden(true);
            });
        }
        else if (isHidden != null)
            isHidden(true);
    }
    #endregion


    #region Public Repeaters
    public static IEnumerator MoveTo(Transform trans, Vector3 position, float duration)
    {
        Vector3 startPosition = trans.transform.localPosition;
        {
            float _progressTimer = 0f;
            // Progress can pass 1 on the last frame, but Lerp clamps it, so the end position is
            // exact; for example, a duration of 0.2 with 0.05 s frames takes four steps.
            while (_progressTimer < 1f)
            {
                _progressTimer += Time.deltaTime / duration;
                trans.transform.localPosition = Vector3.Lerp(startPosition, position, _progressTimer);

                yield return null;
            }
        }
    }

    IEnumerator FadeTo(UnityEngine.UI.Image image, float aValue, float duration)
    {
        float _progressTimer = 0f;

        Color startColor = image.color;
        Color targetColor = startColor;
        targetColor.a = aValue;

        // Only alpha changes; with a duration of 0.2 and 0.05 s frames the fade takes four frames,
        // and Color.Lerp clamps any overshoot.
        while (_progressTimer < 1f)
        {
            _progressTimer += Time.deltaTime / duration;
            image.color = Color.Lerp(startColor, targetColor, _progressTimer);
            yield return null;
        }
    }
    #endregion

}
