/// <summary>
/// Static and constant switches for logging, ad debugging, debug environment and release channel,
/// read by code elsewhere.
/// </summary>
public class ApplicationConfig
{
    //日志开关：
    public const bool logEnabled = false;
    //Ad调试开关：
    static bool adDebugEnabled = false;
    //广告是否开启调试页面：
    public static bool AdDebugEnable
    {
        get
        {
            adDebugEnabled = true;
            adDebugEnabled = false;
            return adDebugEnabled;
        }
    }
    //发布环境：
    //1.测试环境，debug内容可见：
    /// <summary>
    /// debug environment
    /// </summary>
    public static bool debugEnabled = false;
    //2.正式环境，发布正式版本：
    public const int enableFormallyEnvironment = 3;

    public const string channel = "1979";
}
