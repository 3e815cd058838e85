/*
 * Puts a horse's picture on the renderer's material: a card horse's small image URL is loaded
 * through the image cache and applied in LoadImageCallback, while other horses get a photo from
 * the photo booth manager at 110 × 94.
 */
using UnityEngine;
using FENVELIX.WelleVik.Modules;

public class HorseEffectItem : MonoBehaviour
{
    [SerializeField]
    MeshRenderer horseAvatarImgRenderer;

    public void SethorseAvatarImg(bool isRealHorse,HorseEntity horseData)
    {
        if (horseData.is_card)
        {
            ModuleHandler.CacheImage.Load(null, horseData.img_url_small, LoadImageCallback, 0f, true);
        }
        else 
        {
            ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(110, 94));
            ScriptHorsePhotoBoothManager.Instance.GetPhoto(horseData,horseAvatarImgRenderer.material);
        }
    }


    void LoadImageCallback(Texture2D tex, bool isSuccess, string msg) 
    {
        // On failure the material keeps its previous texture.
        if (isSuccess) 
        {
            horseAvatarImgRenderer.material.mainTexture = tex;
        }
    }
}
