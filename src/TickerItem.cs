using UnityEngine;

/// <summary>
/// One ticker line: shows its text and, when sliding, scrolls it right to left across the bar
/// and starts again from the right once it has left.
/// </summary>
public class TickerItem : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private float speed = 100f;
    [SerializeField]
    private float barWidth = 640f;

    private bool sliding;

    public void StartSliderGacha(string content, bool slide)
    {
        if (label == null)
        {
            label = gameObject.AddComponent<UILabel>();
        }
        gameObject.SetActive(true);
        label.text = content;
        sliding = slide;
        Vector3 pos = label.transform.localPosition;
        label.transform.localPosition = new Vector3(slide ? barWidth / 2 : 0f, pos.y, pos.z);
    }

    void Update()
    {
        if (!sliding)
        {
            return;
        }
        Vector3 pos = label.transform.localPosition;
        pos.x -= speed * Time.deltaTime;
        if (pos.x < -barWidth / 2 - label.width)
        {
            pos.x = barWidth / 2;
        }
        label.transform.localPosition = pos;
    }
}
