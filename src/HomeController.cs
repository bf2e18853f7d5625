/*
 * Handles home-screen button clicks: it sets the world, subworld and level to open in GameState,
 * then loads the game scene.
 */
using UnityEngine;

public class HomeController : BaseController {

    //BUTTONS
    const int PLAY = 0;
    const int FACEBOOK  = 1;
	

    #region PUBLIC METHODS

    public HomeController(){}

    #endregion


    #region UNITY METHODS

    protected override void Start(){
        base.Start();
        // Hides the shared water background for this screen after the base setup has run.
        WaterBackground.mInstance.gameObject.SetActive(false);
    }

    #endregion

    public void OnClick(int index)
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        // Only PLAY has a case; FACEBOOK or any other index just plays the click sound.
        switch (index){

            case PLAY:
                    // Past world 1 the game opens the fixed world 1, subworld 4, level 17;
                    // otherwise it resumes at the unlocked position stored in Prefs.
                    if (Prefs.unlockedWorld > 1)
                    {
                        GameState.currentWorld = 1;
                        GameState.currentSubWorld = 4;
                        GameState.currentLevel = 17;
                    }
                    else
                    {
                        GameState.currentWorld = Prefs.unlockedWorld;
                        GameState.currentSubWorld = Prefs.unlockedSubWorld;
                        GameState.currentLevel = Prefs.unlockedLevel;
                    }
                
                    CUtils.LoadScene(Const.SceneIndex.GAME_SCENE);
                break;
        }
    }

}
