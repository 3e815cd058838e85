/*
 * Two-button toggle switch: btOn is shown while selected and btOff otherwise. A click on either
 * button flips the state and then raises Click, unless enable is false. UpdateState sets the state
 * and visuals without raising the event.
 */
using UnityEngine;
using System;
public class SwitchControl : MonoBehaviour {
    public GameObject btOn;
    public GameObject btOff;
    public bool selectedState = false;
    /// <summary>
    /// When false, clicks and PerformClick change nothing and raise no event.
    /// </summary>
    public bool enable = true;
    public event OnClick Click;

    // Use this for initialization
    void Start() {
        btOn.SetActive(selectedState);
        btOff.SetActive(!selectedState);
    }

    // Update is called once per frame
    void Update() {
    }

    void OnEnable()
    {
        UIEventListener.Get(btOn).onClick -= OnButtonClick;
        UIEventListener.Get(btOn).onClick += OnButtonClick;
        // Any earlier listener is taken off before adding, so each button holds one handler.
        UIEventListener.Get(btOff).onClick -= OnButtonClick;
        UIEventListener.Get(btOff).onClick += OnButtonClick;
    }

    protected virtual void OnButtonClick(GameObject target)
    {
        if (!enable)
        {
            return;
        }

        if (!selectedState)
        {
            UpdateState(true);
        }
        else
        {
            UpdateState(false);
        }

        if (Click != null)
        {
            // Raised after the state flips, so handlers read the new Value; the event arguments
            // are null.
            Click(this, null);
        }
    }

    public void PerformClick()
    {
        // Goes through the same enable check, flip and event as a real click.
        OnButtonClick(gameObject);
    }

    public void UpdateState(bool value)
    {
        // Raises no Click event.
        selectedState = value;
        btOn.SetActive(value);
        btOff.SetActive(!value);
    }

    public bool Value { get { return selectedState; } }

    public delegate void OnClick(SwitchControl sender, EventArgs arg);
}
