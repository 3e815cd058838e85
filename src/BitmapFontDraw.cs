/*
 * Draws the text of a TextAsset into a transparent 1024x1024 texture and assigns it to the
 * "_DecalTex1" property of the renderer's first material. Start creates the clear texture and
 * calls PrintTextToTexture, which looks up each character's glyph in mFont.bmFont, copies that
 * glyph's rectangle out of fontTexture and hands it to AddPixelsToTextureIfClear to be
 * alpha-blended into the target. The glyph pixels are only uploaded by the Apply call that follows
 * the drawing. fontTexture has to be readable for GetPixels to succeed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitmapFontDraw : MonoBehaviour {

protected string texte;

public TextAsset book;
public UIFont mFont;
public Texture2D fontTexture;
Texture2D txtTexture;

// Use this for initialization
void Start () {

	texte = book.text;
	
	// Create Texture
	txtTexture = CreatefillTexture2D(Color.clear, 1024, 1024);
	PrintTextToTexture( mFont.bmFont, texte, 50, 600, txtTexture);
	txtTexture.Apply();

	//------------------------------------------------------

	Material mymat = gameObject.GetComponent<Renderer>().materials[0];
	mymat.SetTexture("_DecalTex1", txtTexture);
}
	private Texture2D CreatefillTexture2D(Color color, int textureWidth, int textureHeight){
		// No mipmaps are created, so the single Apply uploads the whole fill.
		Texture2D texture = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, false);
		int pixeltotal = texture.width * texture.height;
		Color[] pixels = new Color[pixeltotal];
		for (int i=0; i < pixeltotal; i++) {
			pixels[i] = color;
		}
		texture.SetPixels(pixels);
		texture.Apply();
		
		return texture;
	}
	
	private Texture2D AddPixelsToTextureIfClear(Texture2D texture, Color[] newPixels, int placementX, int placementY, int placementWidth, int placementHeight){
		
		int i = 0;
		
		// A letter whose right edge reaches the texture width, or that falls below the bottom row,
		// is not drawn, only logged.
		if (placementX + placementWidth < texture.width && placementY >= 0) {
			Color[] pixelsCurrent = texture.GetPixels (placementX, placementY, placementWidth, placementHeight);
			
			for (int h = 0; h < placementHeight; h++) {
				for (int w = 0; w < placementWidth; w++) {
					i = w + (h * placementWidth);
					Color newpix = newPixels [i];
					Color currentpix = pixelsCurrent [i];
					
					float newAlpha = newpix.a;
					float currentAlpha = currentpix.a;
					// Each colour is weighted by its own alpha and divided by the summed alpha, which is
					// capped at one; over a clear pixel the new pixel stays unchanged.
					var blendedR = (currentAlpha * currentpix.r + newAlpha * newpix.r);
					var blendedG = (currentAlpha * currentpix.g + newAlpha * newpix.g);
					var blendedB = (currentAlpha * currentpix.b + newAlpha * newpix.b);
			
					var blendedAlpha = currentAlpha + newAlpha;
					// Example: a current pixel of red at alpha 0.5 under a new pixel of blue at
					// alpha 0.5 sums to alpha 1, giving (0.5, 0, 0.5, 1).
					Color na = blendedAlpha > 0 ? new Color (blendedR / blendedAlpha, blendedG / blendedAlpha, blendedB / blendedAlpha, Mathf.Min (blendedAlpha, 1)) : newpix;
					
					newPixels [i] = na;
					
				}
			}
			// The blended values are written into the caller's newPixels array before being copied
			// into the texture.
			texture.SetPixels (placementX, placementY, placementWidth, placementHeight, newPixels);
		} else {
			Debug.Log( "Letter Falls Outside Bounds of Texture" + (placementX + placementWidth));
		}
		return texture;
	}
	
	/// <summary>
	/// Resamples by bilinear lookup at w/newWidth and h/newHeight, so a newWidth of 4 samples u =
	/// 0, 0.25, 0.5 and 0.75. When the sizes already match, the same array is returned without a
	/// copy.
	/// </summary>
	private Color[] changeDimensions(Color[] originalColors, int originalWidth, int originalHeight, int newWidth, int newHeight){
		Color[] scaledColors;
		if (originalWidth == newWidth && originalHeight == newHeight) {
			scaledColors = originalColors;
		} else {
			int i;
			float horizontalPercent; float verticalPercent;
			scaledColors = new Color[newWidth * newHeight];
			Texture2D originalTexture = new Texture2D(originalWidth, originalHeight);
			originalTexture.SetPixels(originalColors);
			for (int h = 0; h < newHeight; h++) {
				for (int w = 0; w < newWidth; w++) {
					i = w + (h * newWidth);
					horizontalPercent = (float)w / (float)newWidth;
					verticalPercent = (float)h / (float)newHeight;
					scaledColors[i] = originalTexture.GetPixelBilinear(horizontalPercent, verticalPercent);
				}
			}
		}
		return scaledColors;
	}
	
	/// <summary>
	/// Starts at posx, posy and advances posx by each glyph's advance value.
	/// </summary>
	private void PrintTextToTexture(BMFont mFont, string text, int posx, int posy, Texture2D txtTexture){

		int prev = 0;
		int charSize = mFont.charSize;
		int saveX = posx;
		
		// Draw each letter for each font in a row
		for (int i = 0, imax = text.Length; i < imax; ++i)
		{			
			char c = text[i];
			
			if (c == '\n')
			{
				posx = saveX;
				// Texture rows count up from the bottom, so a new line lowers posy by one
				// character size.
				posy -= charSize;
				prev = 0;
				if (c != '\n') ++i;
				continue;
			}
			
			// Control characters draw nothing and also break the kerning pair.
			if (c < 32) { prev = 0; continue; }
			
			BMGlyph glyph = mFont.GetGlyph( c);
			if (glyph == null) continue;
			
			// Kerning is applied only between two glyphs drawn in a row; prev is 0 at the start of
			// each line.
			if (prev != 0) posx += glyph.GetKerning(prev);
			
			// The y coordinate is flipped into bottom-up texture rows. Example: with an atlas
			// height of 256, glyph.y 10 and glyph.height 20, the copy starts at row 226.
			Color[] pixels = fontTexture.GetPixels (glyph.x, fontTexture.height - glyph.y - glyph.height, glyph.width, glyph.height);
			// The glyph's bottom row is found by adding baseOffset to the pen position and
			// subtracting the glyph's height and offsetY.
			txtTexture = AddPixelsToTextureIfClear(txtTexture, pixels, posx + glyph.offsetX, posy + mFont.baseOffset - glyph.height - glyph.offsetY, glyph.width, glyph.height);
			
			posx += glyph.advance;
			prev = c;
			
		}

		
	}
	
	
	// Print all the text
	void AddText(BitmapFont bmf, string text, int x, int y, Texture2D txtTexture) {
		// Sprite positions are measured from the origin and are offset by posx and posy when
		// drawn.
		List<BitmapFont.Sprite> sprites = bmf.GetSprites(text, 0, 0);
		
		// loop through spites from bitmapfont
		// get letter texture compare to current one
		// add to the txtTexture
		Color[] pixels;
		float posx = 50;
		float posy = 300;
		foreach (BitmapFont.Sprite sprite in sprites) {
			Debug.Log (sprite.c + " " + sprite.texCoords.x + " " + sprite.texCoords.y + " " + sprite.texCoords.width + " " + sprite.texCoords.height);
			// get letter texture

			pixels = fontTexture.GetPixels ((int)sprite.texCoords.x, 256 - (int)sprite.texCoords.y - (int) sprite.texCoords.height, (int)sprite.texCoords.width, (int)sprite.texCoords.height);
			// Add Letter Into text Texture
			txtTexture = AddPixelsToTextureIfClear(txtTexture, pixels, (int)posx + (int)sprite.x, (int) posy + (int)sprite.y, (int)sprite.texCoords.width, (int)sprite.texCoords.height);

		}

	}	
}
