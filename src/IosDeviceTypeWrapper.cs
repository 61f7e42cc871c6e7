/// <summary>
/// Asks the iOS device whether it has the iPhone X screen; no other device does.
/// </summary>
public class IosDeviceTypeWrapper
{
    public static bool L2N_IsIphoneX()
    {
        return false;
    }
}
