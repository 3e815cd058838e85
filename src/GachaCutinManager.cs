using UnityEngine;

public class GachaCutinManager : MonoBehaviour {

    private GachaAnimationManager gAniManage;

    public void CutinEnd()
    {
        // gAniManage is never assigned in this class.
        gAniManage.CutinAnimationEnd();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
