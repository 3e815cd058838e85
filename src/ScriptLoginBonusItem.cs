/*
 * Fills one login bonus row with the item's name, its explanation and an amount prefixed by "X",
 * so 5 shows as "X5".
 */
using UnityEngine;

public class ScriptLoginBonusItem : MonoBehaviour {

    public UITexture image;

	[SerializeField] private UILabel text1;
	[SerializeField] private UILabel text2;
	[SerializeField] private UILabel amount;

	public void GetBonusItem(ComebackBonusEntity entity){
		text1.text = entity.item.name;
		text2.text = entity.item.explanation;
		amount.text = "X" + entity.amount;
	}
}
