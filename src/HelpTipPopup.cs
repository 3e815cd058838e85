/*
 * Provides a help-tip popup that is created on first use. The Instance getter reuses a scene
 * object named HelpTipPopup or instantiates the HelpTipObj prefab under that name. Awake registers
 * the popup, wires the hide button and hides it. Callers show the popup and choose one pointing
 * arrow. Hide switches every arrow off as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpTipPopup : MonoBehaviour
{
	private static HelpTipPopup instance;

	[SerializeField]
	private GUIButton hideButton;

	[SerializeField]
	private UISprite characterImage;

	public UILabel lblContent;

	public List<GameObject> listArrows;

	public static HelpTipPopup Instance
	{
		get
		{
			if (HelpTipPopup.instance == null)
			{
				GameObject gameObject = GameObject.Find("HelpTipPopup");
				if (gameObject == null)
				{
					gameObject = (UnityEngine.Object.Instantiate(ResourcesManager.Load("Prefabs/HelpTipObj", true)) as GameObject);
					gameObject.name = "HelpTipPopup";
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
				}
				HelpTipPopup.instance = gameObject.GetComponent<HelpTipPopup>();
			}
			return HelpTipPopup.instance;
		}
	}

	private void Awake()
	{
		HelpTipPopup.instance = this;
		this.hideButton.onClick = new Action(this.Hide);
		// Because Awake hides the popup, a freshly created instance stays invisible until Show is
		// called.
		this.Hide();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void SetAvatar(string assetpath)
	{
		// Rather than resizing the sprite immediately, this schedules DelaySnap to run 0.05
		// seconds later.
		base.Invoke("DelaySnap", 0.05f);
	}

	private void DelaySnap()
	{
		this.characterImage.MakePixelPerfect();
	}

	public void Hide()
	{
		foreach (GameObject current in this.listArrows)
		{
			current.gameObject.SetActive(false);
		}
		base.gameObject.SetActive(false);
	}

	public void SetArrowByIndex(int index)
	{
		for (int i = 0; i < this.listArrows.Count; i++)
		{
			this.listArrows[i].SetActive(false);
		}
		// index must be a valid position in listArrows. An out-of-range value throws after every
		// arrow has already been switched off.
		this.listArrows[index].SetActive(true);
	}
}
