/*
 * Keeps a scene-wide instance that loads a named iTween path, sets its own object on it at
 * fraction curPosition, and returns points and headings by fraction; call GenPathStartFrom before
 * querying.
 */
using UnityEngine;

public class HorsePathManager : MonoBehaviour{
	
	public static HorsePathManager Instance;
	
	private Vector3[] points; 
	
	private Vector3[] paths;
	
	void Awake(){
		Instance = this;
	}
	
	public void GenPathStartFrom(string pathName){
		Debug.Log("Patch NAME"+pathName);
		paths = iTweenPath.GetPath(pathName);
		points = iTween.PathControlPointGenerator(paths);
		Debug.Log("PATH"+pathName+" : "+paths.Length);
		iTween.PutOnPathExtended(this.gameObject,points,curPosition);
	}
	
	public void GenPathStartFrom(){
		GenPathStartFrom("Training0");
	}
	
	public Vector3 GetPointOnPath(float percent){
		return iTween.PointOnPath(paths,percent);
	}
	
	public Vector3 Position{
		get{return this.gameObject.transform.position;}
	}
	
	private float curPosition;
	private float lastPosition;
	public float movingTime = 60;
	
	/// <summary>
	/// Heading is a forward difference, e.g. at 0.3 it compares the points at 0.35 and 0.3.
	/// </summary>
	public Vector3 GetDirectionOnPath(float percent){	
		return (this.GetPointOnPath(percent+0.05f)-this.GetPointOnPath(percent)).normalized;
	}
}
