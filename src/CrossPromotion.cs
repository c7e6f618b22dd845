/*
 * Shows promotions for other apps in two forms, driven by a JSON array fetched from
 * APIBridge.API_URL: a full-screen interstitial that fades in, and a thumbnail that shows an image
 * or plays a downloaded video. The first play-mode instance registers itself as Instance in Awake,
 * finds its child canvases and hides both. DownloadContents must succeed first: it parses the
 * JSON, restores or resets the rotation indexes from PlayerPrefs, and starts the thumbnail
 * download. ShowInterstitial and ShowThumbnail do nothing until that parsed node exists. Entries
 * that are this app or are already installed are skipped, and impressions and clicks are reported
 * as requests carrying the chosen bundle id.
 */
using System.Collections;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Awake also runs in the editor, so Initialize checks Application.isPlaying before claiming
/// Instance or touching child objects.
/// </summary>
[ExecuteInEditMode]
public class CrossPromotion : MonoBehaviour {
    [HideInInspector]
    public string[] appSchemes = new string[] {
        "com.obririx.soccerdrills",
        "com.obririx.gift",
        "com.obririx.bridgecross",
        "com.pizzle.tapong",
        "com.obririx.badbox",
        "com.obririx.switchgame",
        "com.obririx.app01", "com.obririx.app02", "com.obririx.app03", "com.obririx.app04", "com.obririx.app05", "com.obririx.app06", "com.obririx.app07", "com.obririx.app08", "com.obririx.app09",
        "com.obririx.app10", "com.obririx.app11", "com.obririx.app12", "com.obririx.app13", "com.obririx.app14", "com.obririx.app15", "com.obririx.app16", "com.obririx.app17", "com.obririx.app18", "com.obririx.app19",
        "com.obririx.app20", "com.obririx.app21", "com.obririx.app22", "com.obririx.app23", "com.obririx.app24", "com.obririx.app25", "com.obririx.app26", "com.obririx.app27", "com.obririx.app28", "com.obririx.app29",
        "com.obririx.app30", "com.obririx.app31", "com.obririx.app32", "com.obririx.app33", "com.obririx.app34", "com.obririx.app35", "com.obririx.app36", "com.obririx.app37", "com.obririx.app38", "com.obririx.app39",
        "com.obririx.app40", "com.obririx.app41", "com.obririx.app42", "com.obririx.app43", "com.obririx.app44",
        "com.melvevex.app45", "com.melvevex.app46", "com.melvevex.app47", "com.melvevex.app48", "com.melvevex.app49", "com.melvevex.app50", "com.melvevex.app51", "com.melvevex.app52", "com.melvevex.app53", "com.melvevex.app54",
        "com.melvevex.app55", "com.melvevex.app56", "com.melvevex.app57", "com.melvevex.app58", "com.melvevex.app59", "com.melvevex.app60", "com.melvevex.app60", "com.melvevex.app61", "com.melvevex.app62", "com.melvevex.app63", "com.melvevex.app64", "com.melvevex.app65",
    };



    /// <summary>
    /// Set only by the first instance that initializes in play mode; every static entry point does
    /// nothing while it is null.
    /// </summary>
    public static CrossPromotion Instance;

    /// <summary>
    /// Compared with each entry's bundleId, both to read this app's own interstitial flag and to
    /// keep this app out of its own promotions.
    /// </summary>
    public string bundleId;

    public string urlScheme;

    GameObject canvasObj;

    Image bgImage;

    RawImage downloadImage;

    Image closeImage;

    /// <summary>
    /// Becomes true only when the fade-in has finished, so Open ignores taps made while the
    /// interstitial is still appearing.
    /// </summary>
    bool isShowed;

    /// <summary>
    /// True from the start of the fade-in until closing completes; read through
    /// IsShowingIntertital.
    /// </summary>
    static bool isShowing;

    /// <summary>
    /// Bundle ids and store links of the entries currently promoted; the ids go onto tracking URLs
    /// and the links are opened on tap.
    /// </summary>
    string interstitialBuildID;
    string thumbnailBuildID;
    string interstitialAppUrl = string.Empty;
    string thumbnailAppUrl = string.Empty;

    /// <summary>
    /// Holds the image or the video click prefix for the chosen thumbnail; GetThumbnailAnShow
    /// compares against it to decide which media to show.
    /// </summary>
    string THUMBNAIL_URL;

    /// <summary>
    /// Parsed JSON array; stays null until a fetch succeeds.
    /// </summary>
    JSONNode node;

    private string INTERSTITIAL_INDEX_KEY = "CROSS_PROMOTION_KEY";
    private string THUMBNAIL_INDEX_KEY = "THUMBNAIL_INDEX_KEY";
    private string CROSS_PROMOTION_KEY_JSON_ARRAY = "CROSS_PROMOTION_KEY_JSON_ARRAY";


    /// <summary>
    /// Starting positions for the interstitial and thumbnail scans through the array, persisted
    /// through PlayerPrefs between fetches.
    /// </summary>
    static int thumbnailInex;
    static int interstitialIndex;


    RawImage thumbnail;

    Text thumbnailGameName;

    VideoPlayer videoPlayer;

    /// <summary>
    /// Once the thumbnail is tapped, ShowThumbnail does nothing for as long as this static flag
    /// stays set.
    /// </summary>
    static bool isThumbnailClicked;



    GameObject thumbnailCanvasObj;

    GameObject thumbnailBG;

    /// <summary>
    /// Limits the thumbnail impression request to one per session, whether image or video.
    /// </summary>
    static bool isThumbnailShown;

    /// <summary>
    /// Full path of the saved video file; it is set before the download finishes.
    /// </summary>
    static string playbackDir;

    /// <summary>
    /// Set once an image texture is assigned or a video file is written; GetThumbnailAnShow does
    /// nothing until then.
    /// </summary>
    static bool isThumbnailDownloaded;

    /// <summary>
    /// Label text taken from appName, assigned only when a video entry is chosen.
    /// </summary>
    static string thumbnailName;


    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Child objects are looked up by name, so renaming InterstitialCanvas, ThumbnailCanvas or
    /// their children breaks this. ResetInterstitial zeroes the alphas so that the first fade-in
    /// starts from transparent.
    /// </summary>
    void Initialize()
    {
        if(Instance == null)
        {
            if (Application.isPlaying)
            {
                Instance = this;
                canvasObj = transform.Find("InterstitialCanvas").gameObject;
                bgImage = canvasObj.transform.Find("BG").gameObject.GetComponent<Image>();
                downloadImage = canvasObj.transform.Find("DownloadImage").gameObject.GetComponent<RawImage>();
                closeImage = canvasObj.transform.Find("Close").gameObject.GetComponent<Image>();

                thumbnailCanvasObj = transform.Find("ThumbnailCanvas").gameObject;
                thumbnailBG = thumbnailCanvasObj.transform.Find("ThumbnailCrossPromo").Find("ThumbnailBG").gameObject;
                thumbnail = thumbnailCanvasObj.transform.Find("ThumbnailCrossPromo").Find("ThumbnailRawImage").GetComponent<RawImage>();
                thumbnailGameName = thumbnailBG.transform.Find("Text").GetComponent<Text>();
                ResetInterstitial();
                CloseThumbnail();
            }
        }


    }


    /// <summary>
    /// The callback gets the fetch result, and the thumbnail download starts only on success. If
    /// Instance is null the callback is never invoked.
    /// </summary>
    public static void DownloadContents(System.Action<bool> downloaded)
    {
        if (Instance != null)
        {
            Instance.GetJSON((success) => {

                if (success)
                    Instance.StartCoroutine(Instance.DownloadThumbnail());
                downloaded(success);
            });
        }
    }

    public static void ShowInterstitial()
    {
        if(Instance != null && Instance.node != null)
        {
            Instance.StartCoroutine(Instance.IE_ShowInterstitial());
        }
    }

    /// <summary>
    /// Does nothing after a thumbnail tap or before the JSON has been fetched.
    /// </summary>
    public static void ShowThumbnail()
    {
        if(Instance != null && isThumbnailClicked == false)
        {

            if (Instance.node != null)
            {
                Instance.GetThumbnailAnShow();
            }

        }
    }

    void GetJSON(System.Action<bool> gotJson)
    {
        StartCoroutine(GetJSONFromServer((done) => {
            gotJson(done);
        }));
    }

    /// <summary>
    /// THUMBNAIL_URL equal to the image prefix selects the image branch, which shows only an
    /// assigned texture. Otherwise the video plays only when playbackDir appears among the full
    /// paths that Directory.GetFiles returns, which matches the Path.Combine result used when
    /// saving.
    /// </summary>
    void GetThumbnailAnShow()
    {
        if (isThumbnailDownloaded)
        {


            if (THUMBNAIL_URL.Equals(APIBridge.THUMBNAIL_IMAGE_CLICK_URL))
            {

                if (thumbnail.texture != null)
                {
                    thumbnail.enabled = true;
                    thumbnailBG.SetActive(true);
                    thumbnailCanvasObj.SetActive(true);

                }
            }
            else if (Directory.GetFiles(Application.persistentDataPath).Contains(playbackDir))
            {
                StartCoroutine(PlayVideo(playbackDir));

            }
            thumbnailGameName.text = thumbnailName;
        }

    }


    /// INTERSTITIAL CROSS PROMOTION

    bool IsJSONDownloaded()
    {
        return node != null;
    }
    /// <summary>
    /// SimpleJSON's ToString keeps the quotes around string values, hence Trim('"') here and the
    /// comparison with "\"Yes\"". Returns false when this app's bundleId is absent from the array.
    /// </summary>
    bool IsToShowIntertitialOnThisApp()
    {
        int length = node.Count;
        for (int i = 0; i < length; i++)
        {
            string buildId = node[i]["bundleId"].ToString().Trim('"');

            if (buildId.Equals(bundleId))
            {
                return node[i]["isToShowInterstitialOnThisAppAndroid"].ToString().Equals("\"Yes\"");
            }
        }
        return false;
    }


    /// <summary>
    /// Scans from interstitialIndex to the end without wrapping and takes the first entry that is
    /// not this app, not installed and flagged showingOnAndroid. The loop breaks after that one
    /// candidate even if its image fails, so each call makes at most one download. On success the
    /// index is saved, so an unchanged list resumes one past it. With 5 entries and saved index 2,
    /// the next fetch starts at 3; if entry 3 is this app, entry 4 is tried.
    /// </summary>
    IEnumerator IE_ShowInterstitial()
    {
        if (IsJSONDownloaded())
        {



            if (IsToShowIntertitialOnThisApp())
            {
                int length = node.Count;


                for (int i = interstitialIndex; i < length; i++)
                {
                    string buildId = node[i]["bundleId"].ToString().Trim('"');
                    string urlScheme = node[i]["urlScheme"].ToString().Trim('"');

                    if (!buildId.Equals(this.bundleId) && !IsAlreadyInstalled(buildId, urlScheme) && IsReleased(node, i))
                    {
                        interstitialAppUrl = node[i]["androidLink"].ToString().Trim('"');
                        // Uses imageRemoteLink when the entry has it, otherwise imageLink.
                        string imageUrl = (node[i]["imageRemoteLink"] == null ? node[i]["imageLink"].ToString() : node[i]["imageRemoteLink"].ToString()).Trim('"');

                        WWW image = new WWW(imageUrl);
                        yield return image;

                        Debug.Log(imageUrl);

                        if (image.error == null || image.error == string.Empty)
                        {
                            downloadImage.texture = image.texture;
                            // The impression request is only started, never awaited.
                            new WWW(APIBridge.INTERSTITIAL_IMPRESSION_URL + buildId);
                            interstitialBuildID = buildId;
                            SetIntertitialFlagToThisBuildID(i);
                            StartCoroutine(IE_ShowingIntertital());

                        }
                        break;
                    }
                }



            }
            yield return null;
        }


    }


    /// <summary>
    /// Scans from thumbnailInex and stops at the first eligible entry that has a video or image
    /// flag; eligible entries with neither flag are passed over. A video entry starts a file
    /// download, while an image entry downloads only if no texture is assigned yet. The saved value
    /// is the stopping index, or the length if nothing matched. With 5 entries and nothing found, 5
    /// is saved; the next unchanged fetch raises it to 6 and wraps to 0.
    /// </summary>
    IEnumerator DownloadThumbnail()
    {
        int length = node.Count;


        int i = thumbnailInex;
        while (i < length)
        {
            string buildId = node[i]["bundleId"].ToString().Trim('"');
            string urlScheme = node[i]["urlScheme"].ToString().Trim('"');

            if (!buildId.Equals(this.bundleId) && !IsAlreadyInstalled(buildId, urlScheme))
            {
                thumbnailAppUrl = node[i]["androidLink"].ToString().Trim('"');
                if (IsToShowVideoImage(i))
                {
                    string videoUrl = node[i]["thumbnailVideo"].ToString().Trim('"');
                    THUMBNAIL_URL = APIBridge.THUMBNAIL_VIDEO_CLICK_URL;
                    thumbnailBuildID = buildId;
                    thumbnailName = node[i]["appName"].ToString().Trim('"');
                    StartCoroutine(DownloadThumbnailVideo(videoUrl, "melvevexVideo.mp4"));
                    break;
                }
                else if (IsToShowThumbImage(i))
                {
                    // When a texture is already present the download is skipped, but the loop
                    // still stops at this entry.
                    if (thumbnail.texture == null)
                    {
                        string imageUrl = node[i]["thumbnailImage"].ToString().Trim('"');
                        WWW image = new WWW(imageUrl);
                        yield return image;
                        if (image.error == null || image.error == string.Empty)
                        {
                            thumbnail.texture = image.texture;
                            if (!isThumbnailShown)
                            {
                                new WWW(APIBridge.THUMBNAIL_IMAGE_IMPRESSION_URL + buildId);
                                isThumbnailShown = true;
                            }


                            thumbnailBuildID = buildId;
                            THUMBNAIL_URL = APIBridge.THUMBNAIL_IMAGE_CLICK_URL;
                            isThumbnailDownloaded = true;

                        }
                    }

                    break;

                }
            }

            if(thumbnailInex == length)
            {
                thumbnailInex = 0;
            }


            i++;
        }

        Debug.Log("SET " + i);
        PlayerPrefs.SetInt(THUMBNAIL_INDEX_KEY, i);
        yield return null;
    }

    /// <summary>
    /// Does nothing while Instance is null; called from Initialize and on a thumbnail tap.
    /// </summary>
    public static void CloseThumbnail()
    {
        if(Instance != null)
        {
            Instance.thumbnailBG.SetActive(false);
            Instance.thumbnail.enabled = false;
            Instance.thumbnailCanvasObj.SetActive(false);
        }
    }

    bool IsToShowThumbImage(int index)
    {
        return node[index]["isToShowThumbImgOnAndroid"].ToString().Equals("\"Yes\"");

    }

    bool IsToShowVideoImage(int index)
    {
        return node[index]["isToShowThumbVideoOnAndroid"].ToString().Equals("\"Yes\"");


    }


    /// <summary>
    /// Adds a random query to the URL to avoid cached responses. If the raw text differs from the
    /// cached copy, it stores the new text and restarts both rotations at 0. If it matches, both
    /// indexes move on by one and wrap at node.Count, so each fetch of an unchanged list promotes
    /// the next entry. On failure node keeps its previous value.
    /// </summary>
    IEnumerator GetJSONFromServer(System.Action<bool> gotJson)
    {
        WWW www = new WWW(URLAntiCacheRandomizer(APIBridge.API_URL));
        yield return www;
        if (www.error == null || www.error == string.Empty)
        {
            node = JSON.Parse(www.text);
            int length = node.Count;

            interstitialIndex = PlayerPrefs.GetInt(INTERSTITIAL_INDEX_KEY);
            thumbnailInex = PlayerPrefs.GetInt(THUMBNAIL_INDEX_KEY);

            if (!PlayerPrefs.GetString(CROSS_PROMOTION_KEY_JSON_ARRAY).Equals(www.text))
            {
                PlayerPrefs.SetString(CROSS_PROMOTION_KEY_JSON_ARRAY, www.text);
                interstitialIndex = 0;
                thumbnailInex = 0;
            }
            else
            {
                interstitialIndex++;
                thumbnailInex++;
                if(thumbnailInex >= node.Count)
                {
                    thumbnailInex = 0;
                }

                if(interstitialIndex >= node.Count)
                {
                    interstitialIndex = 0;
                }
            }

            gotJson(true);
        }
        else
        {
            gotJson(false);
        }
    }
    int GetLastShownIndex(int length)
    {
        return PlayerPrefs.GetInt(INTERSTITIAL_INDEX_KEY);
    }

    bool IsReleased(JSONNode node, int i)
    {
        return node[i]["showingOnAndroid"].ToString().Equals("\"Yes\"");
    }

    /// <summary>
    /// Asks the current Android activity's package manager for a launch intent for buildId. A null
    /// intent or an exception counts as not installed.
    /// </summary>
    bool IsAlreadyInstalled(string buildId, string urlScheme)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", buildId);
        }
        catch (System.Exception e)
        {
            Debug.Log("exception" + e.Message);
        }

        if (launchIntent == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Stores the array index of the shown entry, not its bundle id.
    /// </summary>
    void SetIntertitialFlagToThisBuildID(int index)
    {
        PlayerPrefs.SetInt(INTERSTITIAL_INDEX_KEY, index);
    }


    /// <summary>
    /// Fade advances by Time.deltaTime, which stays 0 while timeScale is 0. In that case the
    /// interstitial is hidden at once instead of waiting for a fade that would never finish.
    /// </summary>
    public void Close()
    {
        if (Time.timeScale == 0)
        {
            ResetInterstitial();
            isShowed = false;
            isShowing = false;

        }
        else
        {
            StartCoroutine(IE_ClosingIntertitial());

        }
    }


    /// <summary>
    /// Sends click tracking and opens the store link, but only after the fade-in has completed.
    /// </summary>
    public void Open()
    {
        if (isShowed)
        {

            new WWW(APIBridge.INTERSTITIAL_CLICK_URL + interstitialBuildID);
            Application.OpenURL(interstitialAppUrl);
        }
    }

    /// <summary>
    /// THUMBNAIL_URL decides whether the image or the video click is tracked. Setting
    /// isThumbnailClicked keeps ShowThumbnail from reopening the thumbnail.
    /// </summary>
    public void OpenThumbnailLink()
    {
        isThumbnailClicked = true;
        CloseThumbnail();
        new WWW(THUMBNAIL_URL + thumbnailBuildID);
        Application.OpenURL(thumbnailAppUrl);
    }

    /// <summary>
    /// Color is a struct, so each copy is changed and then assigned back; changing the copy alone
    /// would leave the UI unchanged.
    /// </summary>
    void ResetInterstitial()
    {
        canvasObj.SetActive(false);

        Color bgColor = bgImage.color;
        Color downloadColor = downloadImage.color;
        Color closeColor = closeImage.color;

        bgColor.a = 0;
        downloadColor.a = 0;
        closeColor.a = 0;
        bgImage.color = bgColor;

        downloadImage.color = downloadColor;
        closeImage.color = closeColor;
    }

    /// <summary>
    /// isShowing is set before the fade starts and isShowed only after it ends.
    /// </summary>
    IEnumerator IE_ShowingIntertital()
    {
        isShowing = true;
        canvasObj.SetActive(true);
        yield return StartCoroutine(Fade(1));

        isShowed = true;
        yield return null;

    }



    /// <summary>
    /// Fades out first, then clears both flags and hides the canvas.
    /// </summary>
    IEnumerator IE_ClosingIntertitial()
    {
        yield return StartCoroutine(Fade(0));
        isShowed = false;
        isShowing = false;
        canvasObj.SetActive(false);
    }

    /// <summary>
    /// Each fade lasts about 0.3 s and starts from the current colors, so an interrupted fade
    /// carries on from where it stopped. The background targets alpha 0.7 when showing and 0 when
    /// hiding; the other two images go to alpha. At 60 fps t rises by about 0.056 per frame, which
    /// takes about 18 frames. Color.Lerp clamps t, so the last step lands exactly on the target.
    /// </summary>
    IEnumerator Fade(float alpha)
    {
        float t = 0;
        Color bgColor = bgImage.color;
        Color bgTargetColor = bgColor;

        Color downloadImageColor = downloadImage.color;
        Color downloadImageTargetColor = downloadImageColor;

        Color closeButtonColor = closeImage.color;
        Color closeButtonTargetColor = closeButtonColor;

        bgTargetColor.a = alpha == 0 ? 0 : .7f;
        downloadImageTargetColor.a = alpha;
        closeButtonTargetColor.a = alpha;

        while (t < 1)
        {
            t += Time.deltaTime / .3f;
            bgImage.color = Color.Lerp(bgColor, bgTargetColor, t);
            downloadImage.color = Color.Lerp(downloadImageColor, downloadImageTargetColor, t);
            closeImage.color = Color.Lerp(closeButtonColor, closeButtonTargetColor, t);
            yield return null;
        }
    }

    public static bool IsShowingIntertital()
    {
        return isShowing;
    }



    /// <summary>
    /// Joins two random integers from 0 to 49 (the upper bound is exclusive); for example, 7 and 42
    /// give "?p=742".
    /// </summary>
    public static string URLAntiCacheRandomizer(string url)
    {
        string url_tail = string.Empty;
        url_tail += UnityEngine.Random.Range(0, 50);
        url_tail += UnityEngine.Random.Range(0, 50);

        return url + "?p=" + url_tail;
    }

    /// <summary>
    /// The file name is fixed, so each video replaces the previous file. playbackDir is assigned
    /// before downloading so GetThumbnailAnShow can look for the file later.
    /// </summary>
    IEnumerator DownloadThumbnailVideo(string videoUrl, string saveFileName)
    {


        string saveDir = Path.Combine(Application.persistentDataPath, saveFileName);
        playbackDir = saveDir;
        bool downloadSuccess = false;
        byte[] vidData = null;

        string[] persistantData = Directory.GetFiles(Application.persistentDataPath);

        yield return DownloadData(videoUrl, (status, dowloadData) =>
        {
            vidData = dowloadData;
            downloadSuccess = status;
        });

        if (downloadSuccess)
        {
            SaveVideoFile(saveDir, vidData);
        }
    }

    /// <summary>
    /// Polls isDone once per frame. The callback runs only on success, so after an error the
    /// caller's flag stays false. The request is disposed in both cases.
    /// </summary>
    IEnumerator DownloadData(string videoUrl, System.Action<bool, byte[]> result)
    {
        var webRequest = UnityEngine.Networking.UnityWebRequest.Get(videoUrl);
        webRequest.Send();

        while (!webRequest.isDone)
        {
            yield return null;
        }

        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Debug.Log("Error while downloading Video: " + webRequest.error);
        }
        else
        {
            Debug.Log("Video Downloaded");
            result(!webRequest.isNetworkError, webRequest.downloadHandler.data);
        }
        webRequest.Dispose();
    }

    /// <summary>
    /// FileMode.Create truncates any existing file. The downloaded flag is set only after the write
    /// succeeds, and any exception is logged and returns false.
    /// </summary>
    bool SaveVideoFile(string saveDir, byte[] vidData)
    {
        try
        {
            using (FileStream fs = new FileStream(saveDir, FileMode.Create))
                fs.Write(vidData, 0, vidData.Length);
            Debug.Log("Video Downloaded to: " + saveDir.Replace("/", "\\"));
            isThumbnailDownloaded = true;
            return true;
        }
        catch (System.Exception ex)
        {
            Debug.Log("Error while saving Video File: " + ex.Message);
        }
        return false;
    }

    /// <summary>
    /// Needs a VideoPlayer on the thumbnail's GameObject and plays the local file from a URL,
    /// looping. It waits for Prepare and then shows videoPlayer.texture through the RawImage. The
    /// video impression is sent once per session.
    /// </summary>
    IEnumerator PlayVideo(string path)
    {

        videoPlayer = thumbnail.gameObject.GetComponent<VideoPlayer>();
        videoPlayer.playOnAwake = false;
        videoPlayer.source = VideoSource.Url;
        videoPlayer.isLooping = true;

        videoPlayer.enabled = true;
        videoPlayer.url = path;
        thumbnailCanvasObj.SetActive(true);
        videoPlayer.Prepare();
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }
        Debug.Log("Done Preparing Video");
        thumbnail.texture = videoPlayer.texture;
        videoPlayer.Play();
        thumbnail.enabled = true;
        thumbnailBG.SetActive(true);


        if (!isThumbnailShown)
        {
            new WWW(APIBridge.THUMBNAIL_VIDEO_IMPRESSION_URL + thumbnailBuildID);
            isThumbnailShown = true;
        }




    }


}
