/*
 * Shows one compose recipe with its title, held count, description, time and icon, and fills the
 * material slots from the recipe's material list. It covers the recipe with inactivePanel when
 * status is false. Clicking stores the recipe in HomeManager.itemComposeSelected and switches to
 * the ItemComposeConfirm state, where the material rows add the held count.
 */
using UnityEngine;
using System.Collections;

public class ItemComposeRecipe : MonoBehaviour
{
    ItemComposeRecipeEntity data;

    [SerializeField]
    GameObject inactivePanel;

    [SerializeField]
    UILabel recipeName;
    [SerializeField]
    UILabel havingLbl;
    [SerializeField]
    UILabel descriptionLbl;
    [SerializeField]
    UILabel timeLbl;

    [SerializeField]
    UITexture iconTex;

    [SerializeField]
    ItemComposeMaterial[] itemMaterialList;

    [SerializeField]
    GUIButton itemBtn;

    /// <summary>
    /// Starts as null, so the first SetData with a recipe always starts an icon load.
    /// </summary>
    string currentImgUrl;

    void OnEnable()
    {
        itemBtn.onClick = OnClickItem;
    }

    public void SetData(ItemComposeRecipeEntity _data)
    {
        data = _data;
        if (data != null)
        {
            recipeName.text = data.title;
            havingLbl.text = string.Format(TextDefine.TEXT_ITEM_COMPOSE_HAVING_NUMBER, data.having);
            descriptionLbl.text = data.description;
            timeLbl.text = data.time;

            if (currentImgUrl != data.img_url)
            {
                HomeGUIManager.Instance.StartCoroutine(LoadImgAsync(data.img_url));
                currentImgUrl = data.img_url;
            }

            // Slots past the recipe's material count are hidden, and materials past the slot count
            // are not shown; with 4 slots and 2 materials, slots 0 and 1 are filled and slots 2
            // and 3 are hidden.
            for (int i = 0; i < itemMaterialList.Length; i++)
            {
                if (i < data.materialList.Count)
                {
                    itemMaterialList[i].SetData(data.materialList[i]);
                    itemMaterialList[i].gameObject.SetActive(true);
                }
                else
                {
                    itemMaterialList[i].gameObject.SetActive(false);
                }
            }

            inactivePanel.SetActive(!data.status);
        }
    }

    IEnumerator LoadImgAsync(string _img_url = "")
    {
        ModuleHandler.CacheImage.Load(iconTex, _img_url, 0f, true);
        yield return new WaitForEndOfFrame();
    }

    void OnClickItem()
    {
        // Stores the recipe before the state change, so the confirm screen can read the selection
        // when it opens.
        HomeManager.Instance.itemComposeSelected = data;
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.ItemComposeConfirm);
    }
}
