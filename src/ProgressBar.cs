/*
 * Countdown label under a building. Show binds the DragObject and converts the two serialized
 * colours into hex strings, which Update passes with the remaining time to
 * Utils.ConvertTimeToString every frame. The label is projected 0.2 units above the building and
 * moved 20 pixels down in screen space before conversion to UI space.
 */
using FENVELIX;
using UnityEngine;

[FactoryPrefab("Prefabs/Home/Elements/ProgressBar")]
public class ProgressBar : FactoryPrefab<ProgressBar>
{
	private Vector3 WORLD_POSITION_OFFSET = new Vector3(0f, 0.2f, 0f);
	private Vector3 LOCAL_POSITION_OFFSET = new Vector3(0f, -20f, 0f);
	[SerializeField]
	private UILabel progressText = null;
	[SerializeField]
	private Color numberColor;
	[SerializeField]
	private Color textColor;
	private string[] colors = new string[2];

	private DragObject parent = null;

	public override void InitObject()
	{
		gameObject.transform.localScale = Vector3.one;
	}

	private void Update()
	{
		if (parent == null)
		{
			return;
		}
		// time_remain is truncated to whole units by the int cast; colors must already be filled
		// by Show, which happens before Update first runs.
		progressText.text = Utils.ConvertTimeToString((int)parent.data.time_remain, colors);
		Vector3 screen = Camera.main.WorldToScreenPoint(parent.transform.position + WORLD_POSITION_OFFSET);
		screen.z = 0f;
		// Added before conversion, so this offset is in screen pixels, unlike the local offsets of
		// the popup bubbles.
		screen += LOCAL_POSITION_OFFSET;
		gameObject.transform.position = HomeGUIManager.Instance.ScreenPointToWorld(screen);
	}

	public void Show(DragObject house)
	{
		parent = house;
		gameObject.SetActive(true);
		colors[0] = Utils.ColorToHex(numberColor);
		colors[1] = Utils.ColorToHex(textColor);
		Debug.Log(colors[1]);
	}

	public void Hide()
	{
		// Destroy removes the object at the end of the frame, unlike the immediate destruction in
		// the other info bars.
		Destroy(gameObject);
	}
}
