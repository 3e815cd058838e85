using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Partner tab in the horse detail view: own partners fill listPartnerObj in order, a partner of
/// another user goes to friendSlot.
/// </summary>
public class PartnerInfoTab : MonoBehaviour
{
    public static PartnerInfoTab Instance;

    [SerializeField]
    GameObject[] listPartnerObj;

    [SerializeField]
    GameObject friendSlot;

    private List<HorsePartnerEntity> listPartnerData;
    public bool isRequest;

    void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Set data partner in tab info in detail horse
    /// </summary>
    /// <param name="pListPartnerData"></param>
    public void SetListPartnerData(List<HorsePartnerEntity> pListPartnerData)
    {
        // Marked as requested even when the list is empty, so an empty list is not fetched again.
        isRequest = true;
        listPartnerData = pListPartnerData;
        if (listPartnerData.Count > 0)
        {
            SetListPartnerData();
        }
    }

    /// <summary>
    /// Display list partner data by check if that data is friend and set this data to objPartner
    /// </summary>
    private void SetListPartnerData()
    {
        // Counts only own partners, so listPartnerObj must hold at least as many objects as there
        // are own partners.
        int objectNumber = 0;
        for (int i = 0; i < listPartnerData.Count; i++)
        {
            if (!listPartnerData[i].is_of_other)
            {
                listPartnerObj[objectNumber].SetActive(true);
                PartnerObjectInHorseDetail partnerInfo = listPartnerObj[objectNumber].GetComponent<PartnerObjectInHorseDetail>();
                partnerInfo.SetPartnerData(listPartnerData[i]);
                objectNumber++;
            }
            else
            {
                // Only one friend slot exists; a later partner of another user overwrites an
                // earlier one.
                friendSlot.SetActive(true);
                PartnerObjectInHorseDetail partnerInfo = friendSlot.GetComponent<PartnerObjectInHorseDetail>();
                partnerInfo.SetPartnerData(listPartnerData[i]);
            }
        }
    }

    public void SwitchInfo()
    {

    }

    void Update()
    {
    }
}
