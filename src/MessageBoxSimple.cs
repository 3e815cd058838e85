/*
 * Fills the single-button message box with body text, a character name and a character image taken
 * from a resource, a texture or a cached URL. The text label is narrowed to make room while the
 * character is shown.
 */
using UnityEngine;

public class MessageBoxSimple : MonoBehaviour 
{
    public UILabel textContent;
    public UITexture characterImage;
    public UILabel characterName;
    public Transform characterObjects;

    int textWidthWithCharacter = 465;
    int textWidthWithoutCharacter = 620;

    public void SetTextContent(string content)
    {
        // Every text change re-enables the character and sets the label to 465 wide, so
        // HideCharacter only takes effect if called after SetTextContent.
        EnableCharacter();
        textContent.text = content;
    }

    public void SetCharacterImage(string path)
    {
        characterImage.mainTexture = ResourcesManager.Load<Texture>(path,true);
    }

    public void SetCharacterImage(Texture tex)
    {
        characterImage.mainTexture = tex;
    }

    public void SetCharacterName(string content)
    {
        characterName.text = content;
    }

    public void SetCharacterUrlImage(string urlPath)
    {
        if (!string.IsNullOrEmpty(urlPath))
        {
			ModuleHandler.CacheImage.Load(characterImage, urlPath, 240f, true);
        }
    }

    public void HideCharacter()
    {
        textContent.width = textWidthWithoutCharacter;
        if(null != characterObjects)
        {
            characterObjects.gameObject.SetActive(false);
        }
    }

    public void EnableCharacter()
    {
        if (null != characterObjects)
        {
            characterObjects.gameObject.SetActive(true);
        }

        textContent.width = textWidthWithCharacter;
    }
}
