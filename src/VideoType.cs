/// <summary>
/// What a rewarded video gives when watched fully. COIN_VIDEO is the same video as COIN.
/// </summary>
public enum VideoType
{
    REVIVAL,
    COIN,
    COIN_VIDEO = COIN
}
