/*
 * Fills a parent with one banner per gacha entry, texturing each from its entry's banner image.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaBaner : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer MeshBaner;
    /// <summary>
    /// Horizontal spacing between banners in local units.
    /// </summary>
    private const float cells = 10f;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Clears the parent first, then places banners along x by index: banner 2 sits at x = 20.
    /// </summary>
    public static void InitBaner(GameObject parents, List<GachaEntity> listGacha)
    {
        Utils.DestroyAllChilren(parents.transform);
        for (int i = 0; i < listGacha.Count; i++)
        {
            GameObject go = Instantiate(ResourcesManager.Load("Prefabs/Gacha/gachaBannerNew", true)) as GameObject;
            go.name = "baner" + i;
            go.transform.parent = parents.transform;
            go.transform.localPosition = new Vector3(i * cells, 0f, 0f);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
           GachaBaner instClass = go.GetComponent<GachaBaner>();
		   instClass.SetData(listGacha[i]);
        }
    }

    public void SetData(GachaEntity listGacha)
    {
        // The texture is loaded into this banner's own material through GachaManagerNew.
        GachaManagerNew.Instance.LoadImageTexture(MeshBaner.material, null, listGacha.img_banner, null, true);
    }
}
