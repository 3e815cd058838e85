using UnityEngine;

/// <summary>
/// Appends prefab items to a grid in batches of number.
/// </summary>
public class LazyLoadManager : MonoBehaviour 
{
	public UIScrollView scrollView;
	public UIGrid grid;
	public Transform prefab;
	public int number = 5;
	
	private int counter = 1;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}
	
	public void OnClickButton()
	{
		for (int i = 0; i < number; i++)
		{
			Transform temp = GameObject.Instantiate(prefab) as Transform;
			grid.AddChild(temp);
			temp.localScale = Vector3.one;
		}
	}
	
	public void MoveTopToBottom()
	{
		// Starts at child 1, so child 0 is never hidden; counter grows without bound and GetChild
		// throws once it reaches the child count.
		Transform currentTransform = grid.transform.GetChild(counter);
		currentTransform.gameObject.SetActive(false);
		counter++;
		
		Transform temp = GameObject.Instantiate(prefab) as Transform;
		grid.AddChild(temp);
		temp.localScale = Vector3.one;
	}
}
