/// <summary>
/// Holds the endpoint strings CrossPromotion uses: the promotion JSON list, plus impression and
/// click prefixes to which a promoted bundle id is appended. The two thumbnail click values must
/// stay different, since CrossPromotion tells image from video by comparing against the image one.
/// </summary>
public static class APIBridge {
    public static string API_URL = "http://melvevex.example/json/";
    public static string INTERSTITIAL_IMPRESSION_URL = "http://melvevex.example/promotions/?impression=";
    public static string INTERSTITIAL_CLICK_URL = "http://melvevex.example/promotions/?click=";

    public static string THUMBNAIL_IMAGE_CLICK_URL = "http://melvevex.example/promotions/?thumbnail_image_clicks=";
    public static string THUMBNAIL_VIDEO_CLICK_URL = "http://melvevex.example/promotions/?thumbnail_video_clicks=";
    public static string THUMBNAIL_IMAGE_IMPRESSION_URL = "http://melvevex.example/promotions/?thumbnail_img_impressions=";
    public static string THUMBNAIL_VIDEO_IMPRESSION_URL = "http://melvevex.example/promotions/?thumbnail_video_impressions=";

}
