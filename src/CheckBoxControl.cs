using UnityEngine;

/// <summary>
/// Two-state toggle. The On and Off objects are shown in pairs and every click flips the stored
/// state.
/// </summary>
public class CheckBoxControl : MonoBehaviour {
    public GameObject btOn;
    public GameObject btOff;
    
    public GameObject btOn2;
    public GameObject btOff2;

    /// <summary>
    /// Start shows Off, matching this initial false.
    /// </summary>
    private bool selectdState = false;

	// Use this for initialization
	void Start () {
        btOn.SetActive(false);
        btOn2.SetActive(false);
        btOff.SetActive(true);
        btOff2.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable(){
        // Handlers are removed before being added, so each button keeps a single subscription
        // across re-enables and a click flips the state once.
        UIEventListener.Get(btOn).onClick -= OnButtonClick;
        UIEventListener.Get(btOn2).onClick -= OnButtonClick;
        UIEventListener.Get(btOff).onClick -= OnButtonClick;
        UIEventListener.Get(btOff2).onClick -= OnButtonClick;
        UIEventListener.Get(btOn).onClick += OnButtonClick;
        UIEventListener.Get(btOn2).onClick += OnButtonClick;
        UIEventListener.Get(btOff).onClick += OnButtonClick;
        UIEventListener.Get(btOff2).onClick += OnButtonClick;
    }

    void OnButtonClick(GameObject target){
        selectdState = !selectdState;
        UpdateState(selectdState);
    }
	
    public void UpdateState(bool value){

        btOn.SetActive(value);
        btOn2.SetActive(value);
        btOff.SetActive(!value);
        btOff2.SetActive(!value);

    }

    public bool Value{
        get{
            return selectdState;
        }

        // Setting Value updates the buttons as well as the stored state.
        set{
            selectdState = value;
            UpdateState(selectdState);
        }
    }
}
