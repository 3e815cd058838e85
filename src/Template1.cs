using UnityEngine;

/// <summary>
/// Empty behaviour with only the Start and Update hooks, so attaching it has no effect.
/// </summary>
public class Template1 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
