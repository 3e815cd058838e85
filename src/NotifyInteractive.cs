/*
 * Shows a short toast. ShowText sets the message, fades the background and text in, holds 2 s,
 * then fades them out. Start fades it to transparent at first.
 */
using UnityEngine;
using System.Collections;

public class NotifyInteractive : MonoBehaviour {
    public UISprite backGeound;
    public UILabel text;
    public static NotifyInteractive Instance;
    static System.Action onFadeComplete;

    void Start()
    {
        Instance = this;
        SetValueTo(0, 1);
    }

    void Update()
    {
    }

    public void ShowText(string msg)
    {
        text.text = msg;
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        SetValueTo(1, 0.5f);
        yield return new WaitForSeconds(2.0f);
        SetValueTo(0, 1);
    }

    private void SetValueTo(float alpha, float time) {
        // Tweens from the background's current alpha to the target over 1 s scaled by
        // Time.timeScale. Each value is applied as the alpha of both the background and the text,
        // which are tinted white.
        iTween.ValueTo(gameObject, iTween.Hash("from", backGeound.color.a, "to", alpha, "time", 1.0f * Time.timeScale, "onUpdate",
            (System.Action<object>)((newX) =>
                                    {
                                        backGeound.color = new Color(1, 1, 1, (float)newX);
                                        text.color = new Color(1, 1, 1, (float)newX);
                                    }),
            "onComplete", (System.Action)(() =>
                {
                })));
    }

}
