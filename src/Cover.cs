/*
 * Sizes four cover panels (left, right, above, below) to fill the gap between the UI camera's
 * virtual resolution and its real size, and hides a pair when there is no gap. UpdateCover runs on
 * Start, after every scene load, and on each screen-size change. It reads its sizes from
 * UICamera.instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cover : MonoBehaviour
{
    public RectTransform left;
    public RectTransform right;
    public RectTransform above;
    public RectTransform below;

    private void Start()
    {
        UpdateCover();
        // Removing before adding keeps exactly one subscription, even though Start and every scene
        // load each register the same handler.
        UICamera.instance.onScreenSizeChanged -= UpdateCover;
        UICamera.instance.onScreenSizeChanged += UpdateCover;
    }
    //which is change the Overview cause camera again to set the width or hight when change the screen size
    void OnEnable()
    {
         // The scene-load hook is tied to enable and disable so a disabled cover gets no
         // recomputes.
         SceneManager.sceneLoaded += this.OnLevelFinishedLoading;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= this.OnLevelFinishedLoading;
    }
    /// <summary>
    /// Recomputed after every scene load; the screen-size handler is kept to one.
    /// </summary>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        UpdateCover();
        UICamera.instance.onScreenSizeChanged -= UpdateCover;
        UICamera.instance.onScreenSizeChanged += UpdateCover;
    }

    private void UpdateCover()
    {
        float realWidth = UICamera.instance.GetWidth();
        float realHeight = UICamera.instance.GetHeight();

        float virtualWidth = UICamera.instance.virtualWidth;
        float virtualHeight = UICamera.instance.virtualHeight;

        // Real size is scaled by 200 before comparing with the virtual size, and the leftover is
        // split between the two sides; e.g. virtualWidth 1000 and realWidth 4 give (1000 - 800) /
        // 2 = 100 per side.
        float virtualCoverWidth = (virtualWidth - realWidth * 200) / 2;
        float virtualCoverHeight = (virtualHeight - realHeight * 200) / 2;

        // The 0.0001 threshold treats a zero or negative gap as no gap.
        left.gameObject.SetActive(virtualCoverWidth > 0.0001f);
        right.gameObject.SetActive(virtualCoverWidth > 0.0001f);
        above.gameObject.SetActive(virtualCoverHeight > 0.0001f);
        below.gameObject.SetActive(virtualCoverHeight > 0.0001f);

        // Fallback sizes swap with orientation: landscape gives 400 wide and 800 tall, portrait
        // the reverse.
        float minWidth = UICamera.instance.landscape ? 400 : 800;
        float minHeight = UICamera.instance.landscape ? 800 : 400;

        // A side is only widened to the gap; when it is already at least as wide, it is set to the
        // fallback width instead.
        if (left.sizeDelta.x < virtualCoverWidth)
        {
            left.sizeDelta = new Vector2(virtualCoverWidth, left.sizeDelta.y);
            right.sizeDelta = new Vector2(virtualCoverWidth, right.sizeDelta.y);
        }
        else
        {
            left.sizeDelta = new Vector2(minWidth, left.sizeDelta.y);
            right.sizeDelta = new Vector2(minWidth, right.sizeDelta.y);
        }

        // Above and below follow the same rule, using height.
        if (above.sizeDelta.y < virtualCoverHeight)
        {
            above.sizeDelta = new Vector2(above.sizeDelta.x, virtualCoverHeight);
            below.sizeDelta = new Vector2(below.sizeDelta.x, virtualCoverHeight);
        }
        else
        {
            above.sizeDelta = new Vector2(above.sizeDelta.x, minHeight);
            below.sizeDelta = new Vector2(below.sizeDelta.x, minHeight);
        }
    }
}
