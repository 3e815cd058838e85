/*
 * Gives a ColorNumber a ColorCalculator with color stops at 0, 100 and 200, then counts frames and
 * raises the shown number by one every tenth frame.
 */
using UnityEngine;

public class TestColorNumber : MonoBehaviour {
    [SerializeField]
    ColorNumber cn;

    private int num;
    // Use this for initialization
	void Start () {
        ColorCalculator colorCalculator = new ColorCalculator(ColorCalculator.CalcType.ANALOG, null);
        colorCalculator.addColor(0, 0xFF00FF);
        colorCalculator.addColor(100, 0x00ff00);
        colorCalculator.addColor(200, 0xFFFF00);
        num = 0;
        cn.setPaintColorCalculator(colorCalculator);
	}
	
	// Update is called once per frame
	void Update () {
        num++;
	    // At frame 10 the number shown is 1, and at frame 1000 it is 100.
	    if(num % 10 == 0)
        {
            Debug.Log(num/10);
            cn.setNumber(num/10);
        }
	}
}
