/*
 * Drives a horse and jockey customisation screen. Start fills NGUI popup lists with numbered
 * options and wires a change handler to each. Every handler parses the selected number and pushes
 * it to the HorseObject on currentHorse, so that field must be set whenever a selection changes.
 * Colour and mask options are 1-based strings turned into 0-based indices, while clothes and hands
 * keep the 1-based number. Jockey background and foreground indices are stored together, so either
 * change resends both.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseAnimationManager : MonoBehaviour {
	
	public UIPopupList jockeyClothes;
	public UIPopupList jockeyHands;
	public UIPopupList controlList;
	public UIPopupList colorList;
	public UIToggle chkDisplayGrid;
	public UIToggle chkDisplayGUI;
	public GameObject guiPanel;
	public GameObject controlPanel;
	public GameObject[] controlPanels;	
	public GameObject gridObject;
	public UILabel horseName;
	
	public UIPopupList jockeyBGColors;
	public UIPopupList jockeyFGColors;
	public UIPopupList[] maskColors;
	
	public List<GameObject> racingHorses = new List<GameObject>();
	public List<GameObject> stableHorses = new List<GameObject>();
	public List<GameObject> horses = new List<GameObject>();
	public GameObject currentHorse;
	bool input = false;
	int clothIndex = 1;
	int handIndex = 1;
	int jockeyBGIndex = 1;
	int jockeyFGIndex = 1;
	Animation anim;
	float animationTime;
	float lastPushTime;	
	/// <summary>
	/// Camera background colours, picked by the position of the selected item in colorList.
	/// </summary>
	UnityEngine.Color[] colors = new UnityEngine.Color[]
	{
		new Color(89F/255F,112F/255F,139F/255F),
		new Color(114F/255F,214F/255F,1),
		new Color(213F/255F,0F,248F/255F),
		new Color(186F/255F,1,26F/255F),
	};
	/// <summary>
	/// One 0-based colour index per mask popup, three slots in all, sent together to
	/// UpdateShadowRoll.
	/// </summary>
	int[] maskColorIndices = new int[]{1,1,1};
	HorseAnimationState animationState;
	// Use this for initialization
	void Start () {	
		// Handlers are added before the default values are set below.
		jockeyClothes.onChange.Add(new EventDelegate(OnChangeJockeyClothes));
		jockeyHands.onChange.Add(new EventDelegate(OnChangeJockeyHand));
		jockeyBGColors.onChange.Add(new EventDelegate(OnChangeJockeyBGColor));
		jockeyFGColors.onChange.Add(new EventDelegate(OnChangeJockeyFGColor));
		
		horses.Clear();
		
		jockeyClothes.items.Clear();
		// Clothes offer options "1" to "17" and hands "1" to "14".
		for (int i = 0; i < 17; i++)
		{
			jockeyClothes.items.Add((i+1).ToString());
		}
		jockeyClothes.value = "1";
		
		jockeyHands.items.Clear();
		for (int i = 0; i < 14; i++)
		{
			jockeyHands.items.Add((i+1).ToString());
		}
		jockeyHands.value = "1";		
		
		jockeyBGColors.items.Clear();
		jockeyFGColors.items.Clear();		
		// One option per entry in Define.BASE_COLORS. The defaults "2" and "3" become background
		// index 1 and foreground index 2.
		for (int i = 0; i < Define.BASE_COLORS.Length; i++)
		{
			jockeyBGColors.items.Add((i+1).ToString());
			jockeyFGColors.items.Add((i+1).ToString());
		}
		jockeyBGColors.value = "2";
		jockeyFGColors.value = "3";			
		// Needs controlList to have at least two items.
		controlList.value = controlList.items[1];
		
		for (int j = 0; j < maskColors.Length; j++)
		{
			maskColors[j].items.Clear();
			for (int i = 0; i < Define.BASE_COLORS.Length; i++)
			{
				maskColors[j].items.Add((i+1).ToString());
			}			
			// The delegate's first parameter carries j, so OnChangeMaskColor knows which popup
			// fired. Each popup then defaults to "8", which is index 7.
			EventDelegate disDelegate = new EventDelegate(this, "OnChangeMaskColor");
			disDelegate.parameters[0].value = j;
			maskColors[j].onChange.Add(disDelegate);
			maskColors[j].value = "8";
		}
		chkDisplayGUI.value = true;
	}
	/// <summary>
	/// Rebuilds the mesh, reapplies the stored jockey colours and refreshes the name label for the
	/// current horse.
	/// </summary>
	void UpdateHorse()
	{
		HorseObject current = currentHorse.GetComponent<HorseObject>();
		current.UpdateMesh(null);
		current.UpdateJockeyColor(jockeyBGIndex,jockeyFGIndex);
		horseName.text = current.horseName;
	}
	void OnChangeMaskColor(object obj)
	{
		// obj is the boxed popup index set in Start; for example, popup 1 showing "8" stores 7 in
		// slot 1.
		int maskIndex = (int)obj;
		string value = maskColors[maskIndex].value;
		maskColorIndices[maskIndex] = int.Parse(value)-1;
		HorseObject current = currentHorse.GetComponent<HorseObject>();
		current.UpdateShadowRoll(maskColorIndices[0],maskColorIndices[1],maskColorIndices[2]);
	}
	void OnChangeColor()
	{
		string value = colorList.value;
		// The selected position must be below the four entries in colors.
		int index = colorList.items.FindIndex(obj => obj == value);
		Camera.main.backgroundColor = colors[index];
	}
	void OnChangeJockeyBGColor()
	{
		string value = jockeyBGColors.value;
		// "2" becomes index 1; the stored foreground index is resent unchanged.
		jockeyBGIndex = int.Parse(value)-1;
		currentHorse.GetComponent<HorseObject>().UpdateJockeyColor(jockeyBGIndex,jockeyFGIndex);
	}
	void OnChangeJockeyFGColor()
	{
		string value = jockeyFGColors.value;
		jockeyFGIndex = int.Parse(value)-1;
		currentHorse.GetComponent<HorseObject>().UpdateJockeyColor(jockeyBGIndex,jockeyFGIndex);
	}
		
	void OnChangeJockeyClothes()
	{
		string value = jockeyClothes.value;
		// Kept 1-based ("5" stays 5), and the first argument is always 1.
		clothIndex = int.Parse(value);
		currentHorse.GetComponent<HorseObject>().UpdateJockey(1,clothIndex,handIndex);
	}
	void OnChangeJockeyHand()
	{
		string value = jockeyHands.value;
		handIndex = int.Parse(value);
        Debug.Log(handIndex);
		currentHorse.GetComponent<HorseObject>().UpdateJockey(1,clothIndex,handIndex);
	}
}
