/*
 * Uses Unity's immediate-mode GUI to draw a scene label and a button that loads the "Home 1"
 * scene.
 */
using UnityEngine;

public class HorseMatingManager : MonoBehaviour
{

	void Start ()
    {
	
	}
	


	void Update ()
    {
	
	}

    
    private void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 20), "Horse mating scene!");

        if (GUI.Button(new Rect(0, Screen.height - 150, 150, 80), "Back to Home 1 Scene"))
        {
            Application.LoadLevel("Home 1");
        }
    }
}
