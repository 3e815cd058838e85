/*
 * Selectable option button that shows one option's value, marks whether it is the chosen one and
 * runs a stored action on press. The value text comes from either of two race option entity types,
 * or from any other content with "m" appended.
 */
using UnityEngine;

public class OptionObjectManager : GUIButton {

    [SerializeField]
    private UILabel lblValueOption;
    [SerializeField]
    private GameObject onChooseBGObj;


    private System.Action action;


	void Start () {
	
	}	

	void Update () {
	
	}

    /// <summary>
    /// Anything other than the two entity types is shown as its string plus "m", so 400 becomes
    /// "400m" and null becomes "m".
    /// </summary>
    public void SetValue(object content, System.Action action, bool isOnChoose)
    {
        this.action = action;
        string value = string.Empty;
        onChooseBGObj.SetActive(isOnChoose);

        if (content is BattleRaceConditionOptionEntity)
        {
            BattleRaceConditionOptionEntity cmd = (BattleRaceConditionOptionEntity)content;
            value = cmd.value;
        }
        else if (content is BattleRaceTrackOptionEntity)
        {
            BattleRaceTrackOptionEntity cmd = (BattleRaceTrackOptionEntity)content;
            value = cmd.value;
        }
        else
        {
            value = content + "m";
        }
        
		lblValueOption.text = value;
        


    }

    /// <summary>
    /// The base button handling runs first, then the action if one was stored by SetValue.
    /// </summary>
    public override void OnButtonPress()
    {      
        base.OnButtonPress();
        if (action != null){       
            action();
        }

    }



}
