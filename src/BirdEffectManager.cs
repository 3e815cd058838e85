/*
 * Flies a flock of birds along a path and replays the flight on a timer. Start schedules
 * PlayAnimation. Each cycle builds a randomized copy of the path nodes, picks a randomized bird
 * count, shows that many children under the root, cloning extras from the prefab pool when the
 * root has too few, restarts the scale tween, and then moves the root along the path with iTween.
 * Birds are reused across cycles: all children are hidden first, and only the first birdNum are
 * shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BirdEffectManager : MonoBehaviour 
{
	[SerializeField]
	private float delay;

	[Header("Don't modify these...", order = 1)]
	[SerializeField]
	[Space(20)]
	private PrivateObject privateObj;

	[Header("Parameters:")]
	[SerializeField]
	private float flyTime = 20f;

	[Range(0f, 200f)]
	[SerializeField]
	private int birdNumbers = 7;

	[SerializeField]
	private int randomBird = 2;

	[SerializeField]
	public float scaleStart = 1f;

	[SerializeField]
	public float scaleEnd = 1f;

	[SerializeField]
	public float totalTime = 25f;

	[SerializeField]
	public bool isRandomStart = true;

	[SerializeField]
	public bool isRandomEnd = true;

	[SerializeField]
	public float randomRange = 0.4f;

	[SerializeField]
	private Color alternateColor = Color.white;

	// Use this for initialization
	void Start () 
	{
		// The first run comes after delay seconds, then one every totalTime seconds. totalTime
		// also sets the scale tween's duration, while flyTime sets the move's, so a new cycle can
		// restart the move before the flight ends.
		InvokeRepeating("PlayAnimation", delay, totalTime);
	}

	private void PlayAnimation()
	{
		List<Vector3> path = GeneratePath(privateObj.path.nodes);
		GenerateBirds();
		SetBirdScale();
		SetBirdPath(path);
	}
	
	private List<Vector3> GeneratePath(List<Vector3> originalPath)
	{
		List<Vector3> path = new List<Vector3>(originalPath);

		float randStart = Random.Range(0f, randomRange);

		// randStart is drawn even when isRandomStart is false, and it still narrows the end range
		// below.
		if(isRandomStart)
		{
			for (int i = 0; i < originalPath.Count; i++) 
			{
				path[i] = new Vector3(originalPath[i].x, originalPath[i].y+randStart, originalPath[i].z);		
			}
		}

		if(isRandomEnd)
		{
			// randEnd is drawn up to three times the remaining range and clamped to twice it, so
			// about a third of draws land on the maximum. For example, randomRange 0.4 and
			// randStart 0.1 give a cap of 0.6.
			float randEnd = Random.Range(0f, 3*(randomRange - randStart));

			if(randEnd > 2*(randomRange - randStart))
			{
				randEnd = 2*(randomRange - randStart);
			}

			float yValTarget = path[0].y + randEnd;						
			path[path.Count-1] = new Vector3(path[path.Count-1].x, yValTarget, path[path.Count-1].z);

			// Inner nodes are replaced by a straight ramp from the first node's height to the end
			// node, so their original heights are lost. With 5 nodes and randEnd 0.6, node i sits
			// at path[0].y + i*0.15.
			for (int i = 1; i < path.Count-1; i++) 
			{				
				float yVal = path[0].y +  i*randEnd/(path.Count-1);		
				path[i] = new Vector3(path[i].x, yVal, path[i].z);		
			}
		}

		return path;
	}

	/// <summary>
	/// The offset spread scales with randomRange: x stays within ±0.2 times it and y within ±5
	/// times it. GenerateBirds passes birdNum, so 7 birds give up to ±1.4 horizontally and ±35
	/// vertically.
	/// </summary>
	private Vector3 RandomPosition(Vector3 origin, float randomRange)
	{
		float multiplier = 5f;

		Vector3 newPos = new Vector3(	Random.Range(-randomRange, randomRange) * 0.2f,
		                             	Random.Range(-randomRange, randomRange) * multiplier,
		                             	0f);

		return origin + newPos;
	}

	private void SetBirdPath(List<Vector3> path)
	{		
		// The linear ease keeps the speed constant along the path, and islocal moves the root in
		// its parent's space.
		iTween.MoveTo(privateObj.rootPosition.gameObject, iTween.Hash("path", path.ToArray(), 
		                                                              "movetopath", false,
		                                                              "time", flyTime,
		                                                              "islocal", true,
		                                                              "easetype", iTween.EaseType.linear)
		              );
	}

	private void SetBirdScale()
	{
		privateObj.scale.from = new Vector3 (scaleStart, scaleStart, scaleStart);
		privateObj.scale.to = new Vector3 (scaleEnd, scaleEnd, scaleEnd);
		privateObj.scale.duration = totalTime;

		// Rewinds the tween so each cycle scales from scaleStart again.
		privateObj.scale.ResetToBeginning();
	}

	/// <summary>
	/// One random value is added to both x and y, so the bird's x/y aspect is kept. With
	/// Vector3.one and 0.1, x and y end between 0.9 and 1.1 while z stays 1.
	/// </summary>
	private Vector3 RandomSize(Vector3 origin, float randomRange)
	{
		float multiplier = Random.Range(-randomRange, randomRange);

		Vector3 scale = new Vector3(multiplier, multiplier, 0f);
		
		return origin + scale;	
	}

	private void GenerateBirds()
	{
		foreach(Transform child in privateObj.rootPosition)
		{
			child.gameObject.SetActive(false);
		}

		int birdNum = 0;

		// The integer Random.Range excludes its upper bound, hence randomBird+1. With 7 and 2 the
		// count is 5 to 9.
		birdNum = birdNumbers + Random.Range(-randomBird, randomBird+1);

		if(birdNum < 0)
		{
			birdNum = 0;
		}

		for (int i = 0; i < birdNum; i++) 
		{
			// add more bird
			if(i >= privateObj.rootPosition.childCount)
			{
				Transform cloneObj = privateObj.poolRandomPrefabs[Random.Range(0,privateObj.poolRandomPrefabs.Length)];
                if (cloneObj != null)
                {
			    	Transform newBird = Instantiate(cloneObj) as Transform;
				    newBird.SetParent(privateObj.rootPosition);
				    newBird.localScale = RandomSize(Vector3.one, 0.1f);

                    // Only newly cloned birds get alternateColor; reused children keep their
                    // current color.
                    UI2DSprite spr = newBird.GetComponent<UI2DSprite>();
                    if(spr != null)
                    {
                        spr.color = alternateColor;
                    }
                }
			}

			// Birds are spaced 60 units apart along x, plus the random offset.
			float spaceVal = 60f;

			// set the position
			privateObj.rootPosition.GetChild(i).localPosition =  new Vector3(i * spaceVal, 0f, 0) + 
																		RandomPosition(Vector3.zero, birdNum);


			privateObj.rootPosition.GetChild(i).gameObject.SetActive(true);
			// DelayStart hides the bird again at once and shows it after up to 0.2 seconds, so the
			// birds appear staggered.
			DelayStart(privateObj.rootPosition.GetChild(i), 0.2f);
		}
	}

	private void DelayStart(Transform target, float duration)
	{
		// The random delay is chosen here, and the coroutine waits exactly that long.
		StartCoroutine(delayStart(target, Random.Range(0f, duration)));	
	}		


	IEnumerator delayStart(Transform target, float duration)
	{
		target.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(duration);

		target.gameObject.SetActive(true);			
	}


	/// <summary>
	/// Groups the scene references the effect needs: the root whose children are the birds, the
	/// source path, the scale tween and the prefabs used for extra birds.
	/// </summary>
	[System.Serializable]
	private class PrivateObject
	{
		public Transform rootPosition;
		public iTweenPath path;
		public TweenScale scale;
		public Transform[] poolRandomPrefabs;
	}
}
