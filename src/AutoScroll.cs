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
            // Shows a window of maxLength characters; the index wraps at maxLength rather than at
            // the text length, so text shorter than twice maxLength throws.
            label.text = originalText.Substring(stringIndex, maxLength);
            stringIndex += 1;
            if (stringIndex >= maxLength)
            {
                stringIndex = 0;
            }
        }
	}
}
