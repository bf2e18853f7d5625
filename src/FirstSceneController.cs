using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class FirstSceneController : MonoBehaviour {
    public static FirstSceneController instance;
    private bool IsTiming = false; //计时器
    private float CountDown;       //里面存放的是第一次执行完后的间隔时间，
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!DialogController.instance.IsDialogShowing() && GameData.Instance().mLoadingDataObj.isLoadingAnimEnd == true && !GameData.Instance().isHomeMenuIsPopUp)
        {
            ExitDetection();
        }
    }

    private void ExitDetection()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            if (CountDown == 0)
            {
                CountDown = Time.time;   //初始化CountDown
                IsTiming = true;
                Toast.instance.ShowMessage("Press again to exit the app", 2f);
            }
            else
            {
                 ExitApp();
            }
        }
        if (IsTiming == true)             //布尔值，判断是否是第二次点击退出键
        {
            if (Time.time - CountDown > 2)   //当前时间-起始时间>2s
            {
                CountDown = 0;             //超过2s后初始化
                IsTiming = false;
            }
        }
    }
    private void ExitApp()
    {
#if !UNITY_EDITOR
        AnalyticsUtils.SendUserData();
        try
        {
            LocalNotificationController.PrepareSpinNotification();
            AndroidMethodsUtils.CallQuit();  //调用告诉广告退出方法
        }
        catch (Exception e) { Debug.Log(e.ToString()); Application.Quit(); }
#else
Application.Quit();
#endif
    }
}
