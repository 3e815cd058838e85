using UnityEngine;

public class AutoScroll : MonoBehaviour {
    public UILabel label;
    private int stringIndex = 0;
    public int maxLength = 2;
    private string originalText = string.Empty;
    private float counterTime = 1f;
	/// <summary>
	/// Scrolling does nothing until ChangeValue captures the label text.
	/// </summary>
	void Start () {
        label = gameObject.GetComponent<UILabel>();	
	}
	
    private void ChangeValue()
    {
        originalText = label.text;
        stringIndex = 0;
        counterTime = 0f;
    }
	// Update is called once per frame
	void Update ()
	{
	    if (label == null)
	        return;

	    if (originalText == string.Empty)
            return;

        counterTime += Time.deltaTime;
        if (counterTime > 0.1f)
        {
            counterTime = 0f;
            Debug.Log("abc");
            // Shows a window of maxLength characters; the index wraps once the window
            // reaches the end of the text.
            label.text = originalText.Substring(stringIndex, Mathf.Min(maxLength, originalText.Length - stringIndex));
            stringIndex += 1;
            if (stringIndex + maxLength > originalText.Length)
            {
                stringIndex = 0;
            }
        }
	}
}
