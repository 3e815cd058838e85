/*
 * Builds a row of star objects from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stars : MonoBehaviour {
    public GameObject starPrefab; public int maxStar = 0;

	public List<GameObject> starObjects = new List<GameObject>();

    // Use this for initialization
    void Start () {
        
    }

    public void SetStarNumber(int amount)
    {
        maxStar = amount;

        // Old stars are removed before the new ones are added.
        Utils.DestroyAllChilren(transform);

        for (int i = 0; i < maxStar; i++)
        {
            GameObject obj = Instantiate(starPrefab);
            obj.name = "Page" + i;

            obj.transform.parent = transform;
            // Stars run right to left from x 200 in steps of 50: 200, 150, 100 and so on.
            obj.transform.localPosition = new Vector3(200 - i * 50, 0f, 0f);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            starObjects.Add(obj);
        }
    }
}
