/*
 * Fills one campaign row from a RaceCampaignEntity: banner, texts, detail button, icon and a
 * countdown timer whose timeout zeroes the entity's end time.
 */
using UnityEngine;

public class RaceCampaignItem : MonoBehaviour {
	[SerializeField] UITexture campaignImage;
	[SerializeField] UILabel lblCampaignName;
	[SerializeField] UILabel lblCampaignDescription;
	[SerializeField] UISprite iconSprite;

	[SerializeField]
	CombinationTimer timer;
	[SerializeField]GUIButton btnDetail;
	RaceCampaignEntity data;

    public void SetData(RaceCampaignEntity data)
    {
        this.data = data;

        // With no banner_image, loading is skipped and the texture keeps its current image.
        if (!string.IsNullOrEmpty(data.banner_image))
        {
            ModuleHandler.CacheImage.Load(campaignImage, data.banner_image, 0.0f, true);
        }

        lblCampaignName.text = data.name;
        lblCampaignDescription.text = data.description;

        // The detail button is shown only when there is a URL, which it opens in the web view.
        btnDetail.gameObject.SetActive(!string.IsNullOrEmpty(data.detail_url));
        btnDetail.onClick = () => WebViewManager.Instance.Show(data.detail_url);

        timer.SetTimer(data.time_to_end_dt);

        iconSprite.spriteName = data.icon_type;
        iconSprite.MakePixelPerfect();

        // timeとclose
        timer.onTimeOut = () =>
        {
            // タイマーが終了してたら
            data.time_to_end_dt = 0;
        };
    }
}
