/*
 * A button that, unless isHomeMenuIsPopUp is set, runs the base click and calls CUtils.FeedBack
 * after a 0.3 second delay.
 */
using UnityEngine;
using System.Collections;

public class FeedBackClickAction : MyButton {


    public override void OnButtonClick()
    {
        if (GameData.Instance().isHomeMenuIsPopUp)
            return;

        base.OnButtonClick();
        StartCoroutine(FeedBack());
    }

    IEnumerator FeedBack()
    {
        yield return new WaitForSeconds(0.3f);
        CUtils.FeedBack();
    }
}
