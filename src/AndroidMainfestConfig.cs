/// <summary>
/// The channel values that AndroidMainfestScript writes: placeholders for the maker to fill.
/// The chinese_ values are the China build's.
/// </summary>
public class AndroidMainfestConfig
{
    public static bool islandscape = false;
    public static string companeName = "CompanyName";
    public static string productName = "Camping Trip";
    public static string packageName = "com.companyname.campingtrip";
    public static string umentKey = "UMENG_APPKEY_VALUE";

    public static string chinese_productName = "露营之旅";
    public static string chinese_packageName = "com.companyname.campingtrip.cn";
    public static string chinese_umentKey = "UMENG_APPKEY_VALUE_CN";
}
