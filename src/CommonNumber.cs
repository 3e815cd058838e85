/*
 * Renders an integer as a row of NGUI sprites, one per character of its decimal text. The first
 * character reuses the serialized number sprite, and each later one is spawned from it through
 * ObjectPool.Spawn under the grid and tracked in listNumber, so the next call can remove them.
 * Sprite names are a prefix plus the character, where the prefix is PRE_SPRITE_NAME, the caller's
 * textNumber, or one built from a CommonNumberColor. The overloads differ in how they size sprites
 * and whether the grid or fixed offsets place them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonNumber : MonoBehaviour {
		const string PRE_SPRITE_NAME = "num_Blue_L_";
		public enum CommonNumberColor
		{
				Blue,Red,Pink,Cyan,Yellow
		}

		[SerializeField]
		private UIGrid grid;
		[SerializeField]
		private UISprite number;
		List<UISprite> listNumber = new List<UISprite> ();
	
		public void SetValueIncreasingDepth (int value,string textNumber = "") {
				// For 305 this gives "3", "0" and "5", so the base sprite becomes "num_Blue_L_3"
				// and two copies are spawned; a negative value adds a "-" character to the names.
				string number = value.ToString ();

				if (listNumber.Count > 0) {
						for (int i = 0; i < listNumber.Count; i++) {
								// Spawned digits from the previous call are destroyed, and the
								// list is cleared so indices start over.
								Destroy (listNumber[i].gameObject);
						}
			
						listNumber.Clear ();
				}

				for (int i = 0; i < number.Length; i++) {
						if (i == 0) {
								this.number.spriteName = (string.IsNullOrEmpty(textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
								this.number.keepAspectRatio = UIWidget.AspectRatioSource.Free;
						} else {
								UISprite newNumber = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
								newNumber.transform.localScale = Vector3.one;
								// Appends the digit index to the object name so each copy is
								// distinguishable in the hierarchy.
								newNumber.gameObject.name += i;
								newNumber.spriteName = (string.IsNullOrEmpty(textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
								// Raising depth by position draws each later digit above the
								// earlier ones, so the third digit gets the base depth plus 2.
								newNumber.depth += i;
								listNumber.Add (newNumber);
								newNumber.keepAspectRatio = UIWidget.AspectRatioSource.Free;
						}
				}
				grid.enabled = true;
				grid.Reposition ();

				// After half a second, every UISprite under this object, inactive ones included,
				// is made pixel perfect at its current height.
				Invoke("DelayMakePixelPerfect", 0.5f);
		}
    
    void DelayMakePixelPerfect () {
        foreach (var sprite in GetComponentsInChildren<UISprite> (true)) {
            Utils.MakePixelPerfect (sprite, sprite.height);
        }
    }

    /// <summary>
    /// Same layout as SetValue, but each sprite is made pixel perfect at its current height as soon
    /// as it is named.
    /// </summary>
    public void SetValueWithPerfectPixel (int value,string textNumber = "",UISprite textSprite = null) {
        string number = value.ToString ();
        
        if (listNumber.Count > 0) {
            for (int i = 0; i < listNumber.Count; i++) {
                Destroy (listNumber[i].gameObject);
            }
            
            listNumber.Clear ();
        }
        
        for (int i = 0; i < number.Length; i++) {
            if (i == 0) {
                this.number.spriteName = (string.IsNullOrEmpty(textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
                this.number.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                Utils.MakePixelPerfect(this.number, this.number.height);
            } else {
                UISprite newNumber = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
                newNumber.transform.localScale = Vector3.one;
                newNumber.gameObject.name += i;
                newNumber.spriteName = (string.IsNullOrEmpty(textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
                listNumber.Add (newNumber);
                newNumber.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                Utils.MakePixelPerfect(newNumber, newNumber.height);
            }
        }
        // The optional label is moved under the grid so Reposition lays it out with the digits,
        // and because it is not added to listNumber a later call does not destroy it.
        if (textSprite != null) {
            textSprite.transform.parent = grid.transform;
            textSprite.transform.localScale = Vector3.one;
        }
        grid.enabled = true;
        grid.Reposition ();
    }
  
		public void SetValue (int value,string textNumber = "",UISprite textSprite = null) {
				string number = value.ToString ();

				if (listNumber.Count > 0) {
						for (int i = 0; i < listNumber.Count; i++) {
								Destroy (listNumber[i].gameObject);
						}
			
						listNumber.Clear ();
				}

				for (int i = 0; i < number.Length; i++) {
						if (i == 0) {
								this.number.spriteName = (string.IsNullOrEmpty (textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
						} else {
								UISprite newNumber = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
								newNumber.transform.localScale = Vector3.one;
								newNumber.gameObject.name += i;
								newNumber.spriteName = (string.IsNullOrEmpty (textNumber) ? PRE_SPRITE_NAME : textNumber) + number [i].ToString ();
								listNumber.Add (newNumber);
						}
				}
				if (textSprite != null) {
						textSprite.transform.parent = grid.transform;
						textSprite.transform.localScale = Vector3.one;
				}
				grid.enabled = true;
				grid.Reposition ();
		}
	
		/// <summary>
		/// Uses DestroyImmediate, so old digits are gone before the new ones are spawned, and the
		/// grid is repositioned only when the value has more than one character.
		/// </summary>
		public void SetValue (int value,CommonNumberColor commonNumberColor) {
				string pre = "num_" + commonNumberColor.ToString () + "_L_";
				string number = value.ToString ();

				if (listNumber.Count > 0) {
						for (int i = 0; i < listNumber.Count; i++) {
								// Removes each old digit at once instead of at the end of the
								// frame.
								DestroyImmediate (listNumber[i].gameObject);
						}
			
						listNumber.Clear ();
				}

				for (int i = 0; i < number.Length; i++) {
						if (i == 0) {
								this.number.spriteName = pre + number [i].ToString ();
								this.number.MakePixelPerfect ();
						} else {
								UISprite newNumber = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
								newNumber.transform.localScale = Vector3.one;
								newNumber.gameObject.name += i;
								newNumber.spriteName = pre + number [i].ToString ();
								listNumber.Add (newNumber);
								newNumber.MakePixelPerfect ();
								grid.enabled = true;
								grid.Reposition ();
						}
				}
		}

		/// <summary>
		/// Places sprites by hand at 55 units per position instead of through the grid, so for 42
		/// the second digit sits at x = 55 and the percent sign at x = 110.
		/// </summary>
		public void SetValue (int value,CommonNumberColor commonNumberColor, bool havePercent) {
				string pre = "num_" + commonNumberColor.ToString () + "_L_";
				string number = value.ToString ();
		
				if (listNumber.Count > 0) {
						for (int i = 0; i < listNumber.Count; i++) {
								Destroy (listNumber[i].gameObject);
						}
			
						listNumber.Clear ();
				}

				for (int i = 0; i < number.Length; i++) {
						if (i == 0) {
								this.number.spriteName = pre + number [i].ToString ();
						} else {
								UISprite newNumber = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
								newNumber.transform.localScale = Vector3.one;
								newNumber.gameObject.name += i;
								newNumber.spriteName = pre + number [i].ToString ();
								newNumber.MakePixelPerfect ();
								newNumber.transform.localPosition = new Vector3 (55 * i, 0, 0);
								listNumber.Add (newNumber);
						}
				}
				// The percent sign goes into listNumber, so the next call destroys it along with
				// the digits.
				UISprite percent = FENVELIX.WelleVik.ObjectPool.Spawn(this.number, grid.transform);
				percent.transform.localScale = Vector3.one;
				percent.gameObject.name = "percent";
				percent.spriteName = pre + "per";
				percent.MakePixelPerfect ();
				percent.transform.localPosition = new Vector3 (55 * number.Length, 0, 0);
				listNumber.Add (percent);
		}
}
