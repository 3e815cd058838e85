/*
 * Switches among sprites by index: ActiveSprite shows only that one and DeActiveSprite hides only
 * that one, so an index outside the array hides all or shows all.
 */
using UnityEngine;

public class ButtonCustomImage : MonoBehaviour {

	[SerializeField]
	private UISprite[] sprites;

	void Start () {
	
	}

	public void ActiveSprite(int idx)
	{
		for (int i = 0; i < sprites.Length; i++) 
		{
			sprites[i].gameObject.SetActive( i == idx);
		}
	}

	public void DeActiveSprite(int idx)
	{
		for (int i = 0; i < sprites.Length; i++) 
		{
			sprites[i].gameObject.SetActive(!(i == idx));
		}
	}
}
