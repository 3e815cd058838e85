/*
 * Holds a list of GameObjects assigned in the Inspector as one set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptSetOfItem : MonoBehaviour {

    public List<GameObject> listObject;
}
