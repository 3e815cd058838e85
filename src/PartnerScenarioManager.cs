/*
 * Draws one scenario slot. Each SetScenarioKind method picks the black or normal background sprite
 * and writes the slot label. The not-open state shows a placeholder instead of the number, and
 * only the normal state also fills the title label.
 */
using UnityEngine;

public class PartnerScenarioManager : MonoBehaviour 
{
	private const string SPRITE_BACKGROUND_BLACK = "ScenarioBackgroundBlack";
	private const string SPRITE_BACKGROUND_NORMAL = "ScenarioBackground";
	private const string CONTENT_SCENARIO = "固有シナリオ ";
	private const string CONTENT_LEVEL = "済";
	private const string CONTENT_NOT_OPEN = "?????";

	[SerializeField]
	GameObject emptyBackgroundObj;
	[SerializeField]
	UISprite scenarioBackgroundObj;
	[SerializeField]
	UILabel lblScenarioName;
	[SerializeField]
	UILabel lblScenarioTitle;

	public void SetScenarioKindNotOpen()
	{
		SetBlackBackground(true);
		// Only the name label changes here, so lblScenarioTitle keeps whatever text it had before.
		lblScenarioName.text = CONTENT_NOT_OPEN;
	}

	public void SetScenarioKindNotTitle(int kindScenario)
	{
		SetBlackBackground(true);
		// The number is appended to the prefix. For example, kindScenario 3 yields
		// CONTENT_SCENARIO followed by "3".
		lblScenarioName.text = CONTENT_SCENARIO + kindScenario;
	}

	public void SetScenarioKindNormal(int kindScenario)
	{
		SetBlackBackground(false);
		lblScenarioName.text = CONTENT_SCENARIO + kindScenario;
		lblScenarioTitle.text = CONTENT_LEVEL;
	}

	public void SetBlackBackground(bool isBlack)
	{
		if (isBlack) {
			scenarioBackgroundObj.spriteName = SPRITE_BACKGROUND_BLACK;
		} else {
			scenarioBackgroundObj.spriteName = SPRITE_BACKGROUND_NORMAL;
		}
	}
}
