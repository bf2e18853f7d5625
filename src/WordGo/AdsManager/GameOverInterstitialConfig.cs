namespace WordGo.AdsManager
{
    /// <summary>
    /// Registers the same requests as AppStartInterstitialConfig, under its own place.
    /// </summary>
    public class GameOverInterstitialConfig : AppStartInterstitialConfig
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.GameOver_Interstitial;
        }
    }
}
