/// <summary>
/// Android permissions that NativeActivity asks for.
/// </summary>
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}
