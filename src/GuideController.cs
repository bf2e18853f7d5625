/*
 * Shows or completes every Guide of a given type in the scene. Show and Done rescan the scene each
 * call, while IsShowing reads the array cached by the last scan.
 */
using UnityEngine;

public class GuideController : MonoBehaviour {
    public static GuideController instance;
    Guide[] guides;
    void Awake()
    {
        instance = this;
    }

    void UpdateList()
    {
        // FindObjectsOfType returns only active Guide objects, so inactive guides are neither
        // shown nor completed.
        guides = GameObject.FindObjectsOfType<Guide>();
    }

    public void Show(Guide.Type type)
    {
        UpdateList();

        foreach (Guide guide in guides)
        {
            if (type == guide.type)
            {
                guide.Show();
            }
        }
    }

    public bool IsShowing(Guide.Type type)
    {
        // Before any Show or Done call the cache is null, so this returns false; otherwise only
        // the first matching guide's content is checked.
        if (guides == null) return false;
        foreach (Guide guide in guides)
        {
            if (type == guide.type)
            {
                return guide.content.activeSelf;
            }
        }
        return false;
    }

    public void Done(Guide.Type type)
    {
        UpdateList();

        foreach (Guide guide in guides)
        {
            if (type == guide.type)
            {
                guide.Done();
            }
        }
    }
}
