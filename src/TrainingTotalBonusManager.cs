/*
 * Shows a total bonus number colored by its range and replays its animation for each new value,
 * until StopReceiveValue freezes it.
 */
using UnityEngine;

public class TrainingTotalBonusManager : MonoBehaviour {
    [SerializeField]
    private Animator animtor;

    [SerializeField]
    private ColorNumber totalValue;

    public long TotalValue
    {
        get
        {
            return currentvalue;
        }
        set
        {
            currentvalue = value;
        }
    }

    private long currentvalue;

    private bool canChange = true;

    // Use this for initialization
    void Awake () {
        // Color bands: 1 to 99, 100 to 199, 200 to 499, 500 to 999, and 1000 upward.
        ColorCalculator calc=new ColorCalculator(ColorCalculator.CalcType.ANALOG, null);
        calc.addColor(1, 99, "2e8cdb");
        calc.addColor(100, 199, "639a2d");
        calc.addColor(200, 499, "ed8203");
        calc.addColor(500, 999, "e33f3f");
        calc.addColor(1000, Color.yellow);
        totalValue.setPaintColorCalculator(calc);


    }

    void Start()
    {
    }

    public void Show (long value) {
        if (canChange) {
            animtor.enabled = true;
            // Toggling the object off and on restarts the animator; after StopReceiveValue, later
            // values are ignored.
            gameObject.SetActive (false);
            gameObject.SetActive (true);
            currentvalue = value;
            totalValue.setNumber ((int)value);
        }
    }

    public void StopReceiveValue()
    {
        canChange = false;
    }
}
