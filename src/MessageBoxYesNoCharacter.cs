/*
 * Fills a dialog that shows a speaking character beside the message text. The text label is 465
 * wide while the character is shown and 620 wide when it is hidden. Images come from a resource
 * path, a texture, or a URL through the cache loader. An empty or null URL is ignored.
 */
using UnityEngine;

public class MessageBoxYesNoCharacter : MonoBehaviour
{
    public UILabel characterTextContent;

    public UITexture characterImage;

    public UILabel characterName;

    public Transform characterObjects;

    public UITexture buttonBanner;

    public GameObject characterPanel;

    /// <summary>
    /// Label widths in NGUI units. They are swapped by EnableCharacter and HideCharacter so the
    /// text fills the space the character frees up.
    /// </summary>
    private int textWidthWithCharacter = 465;

    private int textWidthWithoutCharacter = 620;

    /// <summary>
    /// Always re-enables the character. To get a text-only dialog, call HideCharacter after this,
    /// not before.
    /// </summary>
    public void SetTextContent(string content)
    {
        this.EnableCharacter();
        this.characterTextContent.text = content;
    }

    public void SetCharacterImage(string path)
    {
        this.characterImage.mainTexture = ResourcesManager.Load<Texture>(path, true);
    }

    public void SetCharacterImage(Texture tex)
    {
        this.characterImage.mainTexture = tex;
    }

    public void SetCharacterName(string content)
    {
        this.characterName.text = content;
    }

    public void SetButtonBanner(bool isShow = false)
    {
        this.buttonBanner.gameObject.SetActive(isShow);
    }

    public void SetButtonBannerUrlImage(string urlPath)
    {
        if (!string.IsNullOrEmpty(urlPath))
        {
            ModuleHandler.CacheImage.Load(this.buttonBanner, urlPath, 130f, true);
        }
    }

    public void SetCharacterUrlImage(string urlPath)
    {
        if (!string.IsNullOrEmpty(urlPath))
        {
            ModuleHandler.CacheImage.Load(this.characterImage, urlPath, 240f, true);
        }
    }

    /// <summary>
    /// characterObjects may be unassigned, so it is null-checked. The text width is changed either
    /// way.
    /// </summary>
    public void HideCharacter()
    {
        this.characterTextContent.width = this.textWidthWithoutCharacter;
        if (null != this.characterObjects)
        {
            this.characterObjects.gameObject.SetActive(false);
        }
    }

    public void EnableCharacter()
    {
        if (null != this.characterObjects)
        {
            this.characterObjects.gameObject.SetActive(true);
        }
        this.characterTextContent.width = this.textWidthWithCharacter;
    }
}
