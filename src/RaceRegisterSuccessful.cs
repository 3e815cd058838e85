/*
 * Shows a confirmation pop-up through a lazily created shared instance, which is found by name or
 * built from a prefab under the UI root. Show attaches it to the popup camera, moves the
 * background in and wires the yes button; Hide deactivates it and turns the blur off.
 */
using System.Collections;
using FENVELIX;
using UnityEngine;

public class RaceRegisterSuccessful : MonoBehaviour
{
    private static RaceRegisterSuccessful instance;

    public GUIButton yesCenterButton;

    public GameObject background;

    /// <summary>
    /// Resolved through Instance at call time, so it always hides the shared pop-up.
    /// </summary>
    public System.Action defaultOnPress = () =>
    {
        Instance.Hide();
    };

    public static RaceRegisterSuccessful Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("RaceRegisterSuccessful");
                if (go == null)
                {
                    go = Instantiate(ResourcesManager.Load("Prefabs/RaceRegisterSuccessful", true)) as GameObject;
                    go.name = "RaceRegisterSuccessful";
                    go.transform.parent = UIRoot.Instance.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
                }
                instance = go.GetComponent<RaceRegisterSuccessful>();
            }
            return instance;
        }
    }

    public void Show(System.Action onYesButton)
    {
        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);
        StartCoroutine(FadeBackgroundIn());
        // A null callback falls back to defaultOnPress, which hides this popup.
        yesCenterButton.onClick = onYesButton == null ? defaultOnPress : onYesButton;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();
    }

    /// <summary>
    /// After a one-second wait, moves the background to the popup camera's position over one second
    /// with iTween, then waits another second.
    /// </summary>
    private IEnumerator FadeBackgroundIn()
    {
        yield return new WaitForSeconds(1);
        iTween.MoveTo(background, ScriptCameraPopup.Instance.transform.position, 1);
        yield return new WaitForSeconds(1);
    }
}
