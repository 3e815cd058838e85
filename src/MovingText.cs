/*
 * Floating text showing a signed number and a type label, which slides up from below to y 0 and
 * then destroys itself. Each Instance read creates a new object, so callers hold the result and
 * call Show or SetText with Moving on it.
 */
using UnityEngine;
using System.Collections;

public class MovingText : MonoBehaviour {

    /// <summary>
    /// Not a singleton: every get instantiates a fresh prefab copy under UIRoot.
    /// </summary>
    public static MovingText Instance
    {
        get {

            GameObject go = Instantiate(ResourcesManager.Load("Prefabs/MovingText")) as GameObject;
           
            go.transform.parent = UIRoot.Instance.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, -850, 0);
            return go.GetComponent<MovingText>();
        }
    }
    public UILabel value;
    public UILabel type;

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public void Show(string type, float value, float delayTime, float duration)
    {
        // Reparenting to the popup camera happens before positioning, so the -700 below is local
        // to that camera.
        transform.parent = ScriptCameraPopup.Instance.transform;
        SetPosition(new Vector3(0, -700, 0));
        string strValue = string.Empty;
        // Only positive values get an explicit plus: 5 becomes "+5", -3 keeps its own minus as
        // "-3", and 0 stays "0".
        if (value > 0)
        {
            strValue += "+";
        }
        strValue += value.ToString();
        SetText(strValue, type);

        Moving(delayTime, duration);
    }

    public void SetText(string pValue, string pType)
    {
        value.text = pValue;
        type.text = pType;

    }
    
    /// <summary>
    /// 例）レベルupの表示演出で、最初のみ遅らせて動かしたい時にそのキミです！
    /// </summary>
    /// <param name="delay">Delay.</param>
    /// <param name="time">Time.</param>
    public void Moving(float delay, float time)
    {       
        // The target keeps x and z and sets y to 0, so from -700 the text rises 700 units.
        Vector3 pos = transform.localPosition;
        pos.y = 0;
        TweenPosition tween = GetComponent<TweenPosition>();
        tween.from = transform.localPosition;
        tween.to = pos;
        tween.duration = time;
        tween.delay = delay;
        tween.PlayForward();
        tween.enabled = true;

        // Destruction is timed to the tween's end: a delay of 0.5 and a time of 1 remove the
        // object after 1.5 seconds.
        Destroy(gameObject, delay + time);
    }

    private IEnumerator OnMoving(float time, float delay)
    {        
        yield return new WaitForSeconds(delay);

        Vector3 pos = transform.localPosition;
        pos.y = 0;
        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", time, "isLocal", true));

        Destroy(gameObject, time + 1.5f);
    }
}
