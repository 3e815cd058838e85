/*
 * Lazily provides one GuideManager and shows the selected horse's photo in it after a short delay.
 */
using UnityEngine;
using System.Collections;

public class GuideManager : MonoBehaviour
{
    public static GuideManager instance;

    public UITexture guideImage;

    public static GuideManager Instance
    {
        get
        {
            // Searches for the object by name before creating one. A created copy is named
            // "GuideManager" so later lookups find it, and it is placed under "Camera" at unit
            // scale and zero local position.
            if (instance == null)
            {
                GameObject guideObject = GameObject.Find("GuideManager");
                if (guideObject == null)
                {
                    guideObject = Instantiate(ResourcesManager.Load("Prefabs/GuideManager", true)) as GameObject;
                    guideObject.name = "GuideManager";
                    guideObject.transform.parent = GameObject.Find("Camera").transform;
                    guideObject.transform.localScale = new Vector3(1, 1, 1);
                    guideObject.transform.localPosition = Vector3.zero;
                }
                instance = guideObject.GetComponent<GuideManager>();
            }
            return instance;
        }
    }

    public void Show()
    {
        // Takes the photo from ScriptHorsePhotoBoothManager for DataManager.selectedHorse at 450
        // by 200, then a coroutine shows it.
        guideImage.mainTexture = ScriptHorsePhotoBoothManager.Instance.GetPhoto(DataManager.selectedHorse, new Vector2(450, 200), 1.4f);
        StartCoroutine(showDelay());
    }

    private IEnumerator showDelay()
    {
        // After 0.8 seconds the object is handed to ScriptCameraPopup, and only then is the image
        // made active.
        yield return new WaitForSeconds(0.8f);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);
        guideImage.gameObject.SetActive(true);
    }
}
