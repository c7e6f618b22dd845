/// <summary>
/// Lane of the platform that follows; PlayerController moves the player to it on a tap.
/// </summary>
public enum PlatformPosition
{
    LEFT,
    RIGHT,
    MIDDLE
}
