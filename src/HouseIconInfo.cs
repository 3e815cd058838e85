/*
 * Draws a row of icons for a facility, one per count_max: the first count_built use the buildable
 * style and the rest use the other style. The title is then shifted left to stay ahead of the row.
 * Icons are pooled in listIcon: the template sprite serves as the first icon, further icons are
 * cloned under the grid, and icons left over from a larger earlier row are hidden rather than
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HouseIconInfo : MonoBehaviour
{
	[SerializeField]
	private UIGrid gridIcon;
	[SerializeField]
	private IconInfo dataIconInfo;
	private List<UISprite> listIcon = new List<UISprite>();

	public void SetData(FacilityEntity data)
	{
		int numberIconMax = data.count_max;
		int numberIconBuilt = data.count_built;
		listIcon.ForEach(delegate(UISprite s) { s.gameObject.SetActive(false); });

		dataIconInfo.title.transform.localPosition = dataIconInfo.defaultPositionTitle;
		Vector3 titlePosition = dataIconInfo.defaultPositionTitle;

		gridIcon.sorting = UIGrid.Sorting.Custom;
		for (var i = 0; i < numberIconMax; i++)
		{
			UISprite child;
			if(i >= listIcon.Count)
			{
				if(i == 0)
				{
					child = dataIconInfo.spriteIcon;
				}else
				{
					GameObject prefab = GameObject.Instantiate(dataIconInfo.spriteIcon.gameObject) as GameObject;
					prefab.transform.parent = gridIcon.transform;
					prefab.transform.localPosition = Vector3.zero;
					prefab.transform.localScale = Vector3.one;
					child = prefab.GetComponent<UISprite>();
				}
				listIcon.Add(child);
			}else
			{
				child = listIcon[i];
			}

			child.gameObject.SetActive(true);
			child.gameObject.name = i.ToString();
			// Icons are right-aligned; with cellWidth 40 and three icons, i = 0, 1, 2 sit at x =
			// -80, -40 and 0.
			child.gameObject.transform.localPosition = new Vector3(-gridIcon.cellWidth * (numberIconMax - 1 - i), 0f, 0f);
			// i is zero-based, so with 2 built out of 3, icons 0 and 1 get spriteCanBuild and icon
			// 2 gets spriteCannotBuild.
			SpriteInfo info = (numberIconBuilt >= i + 1) ? dataIconInfo.spriteCanBuild : dataIconInfo.spriteCannotBuild;
			info.UpdateSprite(child);
		}

		// Moves the title left by the row width minus one cell, -80 in the example above; with
		// count_max 0 it moves one cell to the right instead.
		dataIconInfo.title.transform.localPosition = new Vector3(titlePosition.x - gridIcon.cellWidth * (numberIconMax - 1), titlePosition.y, titlePosition.z);
	}

	[Serializable]
	public class IconInfo
	{
		public UILabel title;
		public Vector3 defaultPositionTitle;
		public UISprite spriteIcon;
		public SpriteInfo spriteCanBuild;
		public SpriteInfo spriteCannotBuild;
	}

	[Serializable]
	public class SpriteInfo
	{
		public string spriteName;
		public Vector2 spriteSize;
		public Color spriteColor;

		/// <summary>
		/// Convert.ToInt32 rounds the float size to the nearest integer, with halves going to the
		/// even value.
		/// </summary>
		public void UpdateSprite(UISprite sprite)
		{
			sprite.spriteName = spriteName;
			sprite.width = Convert.ToInt32(spriteSize.x);
			sprite.height = Convert.ToInt32(spriteSize.y);
			sprite.color = spriteColor;
		}
	}
}
