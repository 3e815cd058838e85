/*
 * Shows one news body in a panel that slides in to its local origin over 1.5 s and slides back out
 * to local x 1000. NewsManager calls Display and Hide through the static Instance set in Start.
 */
using UnityEngine;

public class NewsDetail : MonoBehaviour {

	public static NewsDetail Instance;
    public NewsEntity data;
    public UILabel content;
	
	void Start () {
		Instance = this;
	}

    public void Display(NewsEntity pData)
    {
        data = pData;
        content.text = data.body;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "time", 1.5f, "islocal", true, "looptype", "none"));
    }

    public void Hide()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(1000, 0, 0), "time", 1.5f, "islocal", true, "looptype", "none"));
    }
}
