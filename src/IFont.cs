using UnityEngine;

/// <summary>
/// Holds the glyph sprites; index 0-9 are digits, 10 is '.' or ':', 11 is '/', and 25 is the
/// fallback.
/// </summary>
public class IFont : MonoBehaviour {
    [SerializeField]
    public Sprite[] characters;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
