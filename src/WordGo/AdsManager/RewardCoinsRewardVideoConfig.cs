namespace WordGo.AdsManager
{
    /// <summary>
    /// Registers the same requests as LevelResultRewardRewardVideo, under its own place.
    /// </summary>
    public class RewardCoinsRewardVideoConfig : LevelResultRewardRewardVideo
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.RewardCoins_RewardVideo;
        }
    }
}
