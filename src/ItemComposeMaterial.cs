/*
 * Shows one material that an item-compose recipe needs: its icon, name and required amount,
 * coloured by whether the player holds enough. SetData reloads the icon only when the image URL
 * changes, and runs the load coroutine on HomeGUIManager's instance rather than on this object. In
 * the ItemComposeConfirm state, the amount text also shows the count held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemComposeMaterial : MonoBehaviour
{
    ItemComposeMaterialEntity data;

    [SerializeField]
    UITexture iconTex;
    [SerializeField]
    UILabel amountLbl;
    [SerializeField]
    UILabel materialNameLbl;

    Color enoughMaterialColor = new Color(123f / 255f, 108f / 255f, 94f / 255f);
    Color notEnoughMaterialColor = new Color(234f / 255f, 96f / 255f, 116f / 255f);

    string currentImgUrl = string.Empty;

    public void SetData(ItemComposeMaterialEntity _data)
    {
        data = _data;
        if (data != null)
        {
            if (currentImgUrl != data.img_url)
            {
                // Starting through HomeGUIManager lets the load begin even while this object is
                // inactive, when its own StartCoroutine would fail.
                HomeGUIManager.Instance.StartCoroutine(LoadImgAsync(data.img_url));
                currentImgUrl = data.img_url;
            }

            // In the confirm state, amount 3 with having 5 reads x3(5); in any other state it
            // reads x3.
            amountLbl.text = "x" + data.amount + (HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.ItemComposeConfirm ? "(" + data.having + ")" : string.Empty);

            if (materialNameLbl != null)
            {
                materialNameLbl.text = data.name;
            }

            // Equal counts are enough: with amount 3, having 3 uses the normal colour and having 2
            // the red one.
            if (data.having >= data.amount)
            {
                amountLbl.color = enoughMaterialColor;
                if (materialNameLbl != null)
                {
                    materialNameLbl.color = enoughMaterialColor;
                }
            }
            else
            {
                amountLbl.color = notEnoughMaterialColor;
                if (materialNameLbl != null)
                {
                    materialNameLbl.color = notEnoughMaterialColor;
                }
            }
        }
    }

    IEnumerator LoadImgAsync(string _img_url = "")
    {
        ModuleHandler.CacheImage.Load(iconTex, _img_url, 0f, true);
        yield return new WaitForEndOfFrame();
    }
}
