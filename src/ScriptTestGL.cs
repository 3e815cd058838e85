/*
 * At Start, replaces the mesh on this object's MeshFilter with a new mesh holding one triangle
 * built from three fixed vertices.
 */
using UnityEngine;

public class ScriptTestGL : MonoBehaviour {

	public Mesh mesh;

	public Material mat;

	public float pointX = 0.5f;

	public float pointY = 0.5f;

	public float pointZ = 0.5f;

	// Use this for initialization
	void Start () {

		mesh = new Mesh();

		mesh.vertices = new Vector3[3]{new Vector3 (0, 0, 0), new Vector3 (100, 100, 100), new Vector3 (-10, 7, 1150)};

		Vector3[] normals = new Vector3[3];

		normals[1] = new Vector3 (0,0, -1);

		normals [0] = new Vector3 (0, 0, 0);

		mesh.normals = normals;

		// Indices 0, 1 and 2 form the only triangle from the vertex array above.
		mesh.triangles = new int[3]{0, 1, 2};

		GetComponent<MeshFilter> ().mesh = mesh;

	}
	
	// Update is called once per frame
	void Update () {

	}
}
