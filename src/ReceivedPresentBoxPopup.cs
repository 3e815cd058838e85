/*
 * Shows a popup for presents that were received, either as title and content text or as a list of
 * name and unit lines. Instance finds the popup by name or creates it under UIRoot in a hidden
 * state. The two Set methods fill the popup, store the OK callback and show it, and OnClickOK runs
 * that callback and then hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReceivedPresentBoxPopup : MonoBehaviour
{
	[SerializeField]
	private GUIButton okBtn;

    [SerializeField]
    private UILabel titleLb;

    [SerializeField]
    private UILabel contentLb;

    [SerializeField]
    private UILabel contentUnitLb;

    [SerializeField]
    private UIGrid panelItem;

    #region Action
    System.Action obBtnCallback;
    #endregion

    private static ReceivedPresentBoxPopup _instance;

	public static ReceivedPresentBoxPopup Instance
	{
		get
		{
			if(_instance == null)
			{
				// The lookup is by object name, so the created object must keep exactly this name.
				GameObject go = GameObject.Find("ReceivedPresentBoxPopup");
				if(go == null)
				{
					go = Instantiate(ResourcesManager.Load("Prefabs/PresentBox/ReceivedPresentBoxPopup", true)) as GameObject;
					go.name = "ReceivedPresentBoxPopup";

                    go.transform.parent = UIRoot.Instance.transform;
                    go.transform.localPosition = new Vector3(0, 0, -2000);
                    go.transform.localScale = Vector3.one;

					// The popup is created inactive, so Start, which binds the OK button, runs
					// only when it is first shown.
					go.gameObject.SetActive(false);
				}
				_instance = go.GetComponent<ReceivedPresentBoxPopup>();
			}
			
			return _instance;
		}
	}

	void Start()
	{
		// Assignment replaces any handler already set on the button instead of adding another one.
		okBtn.onClick =OnClickOK;
	}


	void Update()
	{

	}

    public void SetContentShow(string _titleLabel, string _contentLabel,string _contentUnitLabel, System.Action _calback)
	{
        titleLb.text = _titleLabel;
		contentLb.text = _contentLabel;
        contentUnitLb.text = _contentUnitLabel;
        obBtnCallback = _calback;
		this.gameObject.SetActive(true);
	}

    public void SetShowData(List<itemConfirm> item ,string _titleLabel, System.Action _calback)
    {
        this.titleLb.text = _titleLabel;
        this.obBtnCallback = _calback;

        // Old lines are destroyed before the new ones are built, so each call shows only its own
        // items.
        Utils.DestroyAllChilren(panelItem.transform);

        for (int i = 0; i < item.Count; i++)
        {
            PresentItemConfirm.CreateItem(panelItem.transform, item[i]);
            // The grid lays out its children on a later update, once repositionNow is set.
            panelItem.repositionNow = true;
        }

        this.gameObject.SetActive(true);
    }

	private void OnClickOK()
	{
        if (obBtnCallback != null)
        {
            // The callback runs before the popup hides and stays stored until the next Set call.
            obBtnCallback();
        }
		this.gameObject.SetActive(false);
	}
}
