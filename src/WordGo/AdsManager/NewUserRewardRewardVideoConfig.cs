namespace WordGo.AdsManager
{
    /// <summary>
    /// Registers the same requests as LevelResultRewardRewardVideo, under its own place.
    /// </summary>
    public class NewUserRewardRewardVideoConfig : LevelResultRewardRewardVideo
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.NewUserReward_RewardVideo;
        }
    }
}
