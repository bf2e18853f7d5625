/*
 * Keeps this canvas's world camera set to the main camera of each newly loaded scene, for as long
 * as the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOLCameraUI : MonoBehaviour {

    private void OnEnable() {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable() {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        SetCamera();
    }

    void SetCamera() {
        GetComponent<Canvas>().worldCamera = Camera.main;
        GTil.Init(this);
    }

}
