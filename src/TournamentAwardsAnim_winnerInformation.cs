/*
 * Fills one winner panel of the tournament awards animation from a HorseResultData: horse photo,
 * name, sex, age, running style, first skill, jockey and owner name. Each horse photo, horse name
 * and owner name is written to both a main widget and a simple widget.
 */
using UnityEngine;

public class TournamentAwardsAnim_winnerInformation : MonoBehaviour {
#region unity function
    [SerializeField]
    private UITexture horsePhoto_main;
    [SerializeField]
    private UITexture horsePhoto_simple;
    [SerializeField]
    private UILabel horseName_main;
    [SerializeField]
    private UILabel horseName_simple;
    [SerializeField]
    private UILabel horseSex;
    [SerializeField]
    private UILabel horseAge;
    [SerializeField]
    private UILabel runningStyle;
    
    [SerializeField]
    private Transform horseSkill;

    [SerializeField]
    private UITexture jockeyPhoto;
    [SerializeField]
    private UILabel jockeyName;

    [SerializeField]
    private UILabel userName_main;
    [SerializeField]
    private UILabel userName_simple;
	// Use this for initialization
	void Start () {
	
	}

#endregion
    public void SetHorseData (HorseResultData horseSaveData) {
        // A non-empty small image URL is loaded through the image cache into both photo textures.
        // Otherwise the photo comes from the foal or the horse photo booth singleton, chosen by
        // horse type.
        if (!string.IsNullOrEmpty(horseSaveData.img_url_small))
        {
            ModuleHandler.CacheImage.Load(this.horsePhoto_main, horseSaveData.img_url_small, 300);
            ModuleHandler.CacheImage.Load(this.horsePhoto_simple, horseSaveData.img_url_small, 300);
        }
        else {
            //get photo from cache
            ScriptHorsePhotoBoothManager photoBooth = horseSaveData.Type == Define.HORSE_TYPE.FOAL ? ScriptFoalPhotoBoothManager.Instance : ScriptHorsePhotoBoothManager.Instance;
            // The target resolution is set before both GetPhoto calls, so both textures are
            // requested at 400 by 300.
            photoBooth.SetTargetResolution(new Vector2(400f, 300f));
            photoBooth.GetPhoto(horseSaveData, this.horsePhoto_main);
            photoBooth.GetPhoto(horseSaveData, this.horsePhoto_simple);
        }

        this.horseName_main.text = horseSaveData.name;
        this.horseName_simple.text = horseSaveData.name;
        this.horseSex.text = horseSaveData.PrintHorseSex;
        this.horseAge.text = horseSaveData.age.ToString();
        this.runningStyle.text = horseSaveData.print_instantaneousforce;

        // Only the first skill is shown. If horseSkill has no HorseSkillManager, or the skill list
        // is null or empty, the skill widget keeps what it showed before.
        HorseSkillManager horseSkillManager = horseSkill.GetComponent<HorseSkillManager>();
        if (horseSkillManager != null && horseSaveData.horseSkills != null && horseSaveData.horseSkills.Count > 0) {
            horseSkillManager.SetSkillData(horseSaveData.horseSkills[0], false);
        }

        // Without a jockey entity, the jockey photo and name are left untouched. With a jockey but
        // an empty image URL, only the name is updated.
        if (horseSaveData.jockeyEntity != null)
        {
            if (!string.IsNullOrEmpty(horseSaveData.jockeyEntity.img_url))
            {
                ModuleHandler.CacheImage.Load(this.jockeyPhoto, horseSaveData.jockeyEntity.img_url, 400);
            }
            this.jockeyName.text = horseSaveData.jockeyEntity.name;
        }

        this.userName_main.text = horseSaveData.user_name;
        this.userName_simple.text = horseSaveData.user_name;        
    }
}
