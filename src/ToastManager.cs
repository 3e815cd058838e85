/*
 * Shows a text message in a shared label that is found by name or created from a prefab under the
 * UI root on first use. The message stays visible until Hide deactivates it, and a new Show
 * replaces the text.
 */
using UnityEngine;

public class ToastManager : MonoBehaviour
{
    private static ToastManager instance;

    public UILabel label;

    public static ToastManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("ToastManager");
                if (go == null)
                {
                    go = Instantiate(ResourcesManager.Load("Prefabs/ToastManager", true)) as GameObject;
                    go.name = "ToastManager";
                    go.transform.parent = UIRoot.Instance.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1, 1, 1);
                }
                instance = go.GetComponent<ToastManager>();
            }
            return instance;
        }
    }

    public void Show(string message)
    {
        gameObject.SetActive(true);
        label.text = message;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
