/*
 * Creates one avatar object per horse under a parent, named horse0, horse1 and so on. Each object
 * loads its horse's image into its mesh material through GachaManagerNew, and the load callback
 * sets the material colour to opaque white.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class HorseAvatar : MonoBehaviour 
{
	private const float cells = 10f;
	public MeshRenderer meshHorseAvatar;
	Action callBack;
	public static HorseAvatar Intance;
	// Use this for initialization
	void Start () 
	{
		Intance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public static void InitHorseAvatar(Transform parents, List<HorseEntity> listAvatar)
	{
		for(int i = 0; i < listAvatar.Count; i++)
		{
			var pref = ResourcesManager.Load ("Prefabs/Gacha/hroseAvatar", true)as GameObject;
			GameObject Item = GameObject.Instantiate (pref)as GameObject;
			
			Item.name = ("horse" + i);
			Item.transform.parent = parents.transform; 
			HorseAvatar scripts = Item.GetComponent<HorseAvatar>();
			scripts.SetData(listAvatar[i]);
		}
	}
	
	public void SetData(HorseEntity horseData)
	{
        GachaManagerNew.Instance.LoadImageTexture (this.meshHorseAvatar.material, 
                                                   null, 
                                                   horseData.img_url, 
                                                   (()=>{
            // The callback can run after the object is destroyed, so Unity's null check on this
            // guards the colour change.
            if( this!=null && this.GetComponent<MeshRenderer>() != null )
                this.GetComponent<MeshRenderer>().material.color = new Color (1, 1, 1, 1);
        }), 
                                                   true );
	}
}
