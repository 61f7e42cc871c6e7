namespace Together
{
    public class TGSDKVersion
    {
        /// <summary>
        /// TGSDK version
        /// </summary>
        public static string TGSDKVERSION = "1.6.8p2";
    }
}
