/*
 * Runs after a click passes GUIButton's checks. It slides obj to local x −720 over 0.5 s with
 * spring easing and shows the horse texture that matches this button's object name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaOnPress : GUIButton
{
    public GameObject obj = null;
    public List<Texture2D> listHorseTexture = null;

    public override void OnButtonPress()
    {
        string name_s = this.transform.name;
        iTween.MoveTo(obj, iTween.Hash("x", -720, "islocal", true, "time", 0.5, "looptype", "none", "easetype", "spring"));

        // The texture is found by a fixed child path below obj: child 1, then 1, then 2.
        UITexture img_t = obj.transform.GetChild(1).GetChild(1).GetChild(2).GetComponent<UITexture>();

        // "Gacha" selects texture 0 and "GachaN" selects texture N for N from 1 to 3; any other
        // name leaves the texture unchanged.
        if (name_s.Equals("Gacha"))
        {
            img_t.mainTexture = this.listHorseTexture[0];
        }
        else if (name_s.Equals("Gacha1"))
        {
            img_t.mainTexture = this.listHorseTexture[1];
        }
        else if (name_s.Equals("Gacha2"))
        {
            img_t.mainTexture = this.listHorseTexture[2];
        }
        else if (name_s.Equals("Gacha3"))
        {
            img_t.mainTexture = this.listHorseTexture[3];
        }
	}
}
