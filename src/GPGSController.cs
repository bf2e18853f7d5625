/// <summary>
/// Holds a static instance set in Awake; its Start and leaderboard and score-reporting methods all
/// have empty bodies.
/// </summary>
public class GPGSController : UnityEngine.MonoBehaviour {

    public static GPGSController instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    public void ShowLeaderboard()
    {
        
    }
    public void ReportScore(int score)
    {
        
    }
    public void ReportScoreAndShowLeaderboard(int score)
    {
       
    }

}
