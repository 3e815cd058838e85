using System.Collections.Generic;
using UnityEngine;

public class SmallGridOfListHorseInGachaManager : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
    
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Does nothing; any list passed in is ignored.
    /// </summary>
    public void InitHorse(List<HorseGachaEntity> listHorse)
    {
    }
}
