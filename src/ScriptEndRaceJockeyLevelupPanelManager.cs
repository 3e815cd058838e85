/*
 * Shows a jockey's level-up result. SetJockeyData stores the bonus entity and fills the name,
 * photo and skill levels, and the OK button hides the panel and turns the popup blur off.
 */
using System;
using UnityEngine;


public class ScriptEndRaceJockeyLevelupPanelManager : MonoBehaviour
{
	[SerializeField]
	private UILabel mainMessage;

	//Jockey Photo;
	[SerializeField]
	private UITexture jockeyPhotoTex;
	[SerializeField]
	private UILabel	lblLoadingPhoto;
	
	[SerializeField]
	private UILabel lblJockeyName;

	[SerializeField]
	private Transform jockeySkillNameObj;
	[SerializeField]
	private UILabel jockeySkillLevelBefore;
	[SerializeField]
	private UILabel jockeySkillLevelAfter;


	[SerializeField]
	private GUIButton OKButton;


	private JockeyBonusEntity jockeyData;
	JockeyObjectSkillItem jockeySkillItem;
	void Start()
	{
		OKButton.onClick = OnClickOK;
	}
	

	private void SetJockeyName()
	{
		lblJockeyName.text = jockeyData.jockey_name;
	}

	private void SetJockeyPhoto()
	{
		

		// The loading label is hidden only when an image URL exists. With no URL, no load starts
		// and the label stays visible.
		if(!String.IsNullOrEmpty(jockeyData.jockey_img_url))
		{
			ModuleHandler.CacheImage.Load(jockeyPhotoTex,jockeyData.jockey_img_url, 130f, true);
			lblLoadingPhoto.gameObject.SetActive(false);
		}
	}

	private void SetJockeySkill()
	{
		jockeySkillItem = jockeySkillNameObj.GetComponent<JockeyObjectSkillItem>();
		// The skill item gets the level before the level-up, while the two labels show both the
		// before and after values.
		jockeySkillItem.SetData(jockeyData.skill_name,jockeyData.skill_level_before.ToString());


		jockeySkillLevelBefore.text = jockeyData.skill_level_before.ToString();
		jockeySkillLevelAfter.text = jockeyData.skill_level_after.ToString();
			
	}

	private void SetRaceResultJockeyLevelDate()
	{
		SetJockeyName();
		SetJockeyPhoto();
		SetJockeySkill();
	}

	public void SetJockeyData(JockeyBonusEntity entity)
	{
		jockeyData = entity;
		
		SetRaceResultJockeyLevelDate();
	}

	public void OnClickOK()
	{
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
	}
}
