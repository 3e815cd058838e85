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
	
	private int counter = 0;
	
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
		// Hides the items from child 0 down, one a call, and adds a new item at the bottom, so the
		// grid must start with at least one child.
		Transform currentTransform = grid.transform.GetChild(counter);
		currentTransform.gameObject.SetActive(false);
		counter++;
		
		Transform temp = GameObject.Instantiate(prefab) as Transform;
		grid.AddChild(temp);
		temp.localScale = Vector3.one;
	}
}
