/*
 * Rebuilds the farm's visual layout from a MapStatus and builds one combined path mesh around
 * placed objects. UpdateMap moves the grid, the background model (with first-time parallax setup)
 * and the spotlight to fit the map. UpdatePaths walks every DragObject from HomeManager and makes
 * nine quads for each occupied cell. AddMesh merges quads that land on the same spot and picks
 * each merged quad's texture piece from how its sides connect, and CreateMesh then joins all
 * MeshBase pieces into the path object's mesh. The meshes list is shared state: UpdatePaths clears
 * it first, and its count sets each new quad's vertex offset.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MapManager : MonoBehaviour {

	[SerializeField]
	private ModelLoader farmBackground;

	[SerializeField]
	private Light light;
	/// <summary>
	/// Set in Awake, which also runs in the editor because of ExecuteInEditMode; it holds the last
	/// MapManager to wake.
	/// </summary>
	public static MapManager Instance;
	
	[SerializeField]
	private GameObject path;
	
	private const float FARM_LINE_Y = 0.14f;

	private const float LINE_MARGIN = 0.3f;
		
	private FarmGrid farmGridScript;

	private List<FarmLine> verticalLines = new List<FarmLine>();

	private List<FarmLine> horizontalLines = new List<FarmLine>();

	private List<MeshBase> meshes = new List<MeshBase>();

	/// <summary>
	/// Shifts the background away from the home block's corner; it is added before the centring
	/// offset in UpdateMap.
	/// </summary>
	private Vector3 FARM_BACKGROUND_OFFSET = new Vector3(-6f, 0f, -6f);

	private Vector3 PATH_ROTATE = new Vector3(1f, -1f, 1f);	

	private Vector3 PATH_POSITION = new Vector3(-0.1f, 0.29f, -0.1f);


	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Order matters: old lines are cleared, then the grid is rebuilt, the background is placed,
	/// parallax children are initialised, and the light is moved last.
	/// </summary>
	public void UpdateMap(MapStatus map)
	{
		//Destroy all Old Lines
		var lineCount = verticalLines.Count;
		// Walks the list backwards and destroys each line's GameObject; Clear afterwards drops the
		// stale references so the next fill starts empty.
		while (lineCount > 0)
		{
			lineCount--;
			Destroy(verticalLines[lineCount].gameObject);
		}
		verticalLines.Clear();

		lineCount = horizontalLines.Count;
		while (lineCount > 0)
		{
			lineCount--;
			Destroy(horizontalLines[lineCount].gameObject);
		}
		horizontalLines.Clear();
		
		GenerateFarmGrid(map.width, map.height, map.topleft_x, map.topleft_y);

		//Find our "Home" block and get the background
		int homeBlockX = map.RightX;
		int homeBlockY = map.RightY;
		Vector3 farmBgPos = HomeManager.GetCornerPosition(homeBlockX, homeBlockY) + FARM_BACKGROUND_OFFSET;
		// Centres the background when the map is smaller than its maximum by shifting half the
		// unused cells, rounded to whole cells, on x and z. Example: max_width 20 and width 14
		// shift it 3 cells on x.
		farmBgPos += new Vector3(Mathf.RoundToInt((map.max_width - map.width) / 2.0f), 0, Mathf.RoundToInt((map.max_height - map.height) / 2.0f));

		// Held just below y = 0 so the background sits under the grid (placed at 0.13) and the
		// path.
		farmBgPos.y = -0.002f;
		farmBackground.transform.position = farmBgPos;

		// update ground position
		ParallaxScrolling[] parrallaxScrolls = farmBackground.GetComponentsInChildren<ParallaxScrolling>();
		if(parrallaxScrolls.Length > 0) {
			for(int loop = 0; loop < parrallaxScrolls.Length; loop++) {
				// InitStartPosition records the current position as the parallax rest point, so it
				// must run after the background has moved; IsFirstLoad limits this to the first
				// map update.
				if(parrallaxScrolls[loop].IsFirstLoad) {
					parrallaxScrolls[loop].InitStartPosition();
				}
			}
		}

		//Move the light
		var lightCenterX = map.topleft_x + (map.width / 2.0f);
		// Map centre in grid units; float division keeps half cells, so topleft_x 2 and width 5
		// give 4.5.
		var lightCenterZ = map.topleft_y + (map.height / 2.0f);
		Vector3 lightPos = HomeManager.GetCornerPosition(lightCenterX, lightCenterZ);
		// Keeps the light's height and moves it only in x and z.
		lightPos.y = light.transform.position.y;
		light.transform.position = lightPos;
		var maxWidthHeight = Mathf.Max(map.width, map.height);
		// The cone widens with the larger map side: width 10 and height 8 give 10 * 5 + 25 = 75
		// degrees.
		light.spotAngle = maxWidthHeight * 5.0f + 25.0f;
	}

	private void GenerateFarmGrid(int mapWidth, int mapHeight, int topLeftX, int topLeftY)
	{
		farmGridScript = FarmGrid.GetInstance();
		Vector3 topleft = HomeManager.GetCornerPosition(topLeftX, topLeftY);
		// The grid is placed at the top-left cell corner, slightly above the background's y of
		// -0.002.
		farmGridScript.MyTransform.position = new Vector3(topleft.x, 0.13f, topleft.z);

		farmGridScript.GenerateMesh(mapWidth, mapHeight);
	}

	/// <summary>
	/// Creates a FarmLine at grid point (x, y) at the fixed line height and passes the length to
	/// UpdateStrength.
	/// </summary>
	private FarmLine GenLine(float x, float y, float length)
	{
		var line = FarmLine.GetInstance();
		Vector3 position = HomeManager.GetCornerPosition(x, y);
		position.y = FARM_LINE_Y;
		line.Position = position;
		line.UpdateStrength(length);
		return line;
	}

	public void UpdatePaths()
	{
		// Clearing first matters because GetQuard derives vertex offsets from meshes.Count, so
		// stale entries would shift every index.
		meshes.Clear();
		MeshFilter meshFilter = path.GetComponent<MeshFilter>();
		foreach (DragObject facility in HomeManager.Instance.dragObjects) 
		{
			if(facility.CanGenPathAround())
				GenPathAround(facility.CornerSquare, facility.SquareSize, facility);
		}
		Mesh mesh = CreateMesh();
		// If the path object has no MeshFilter, the built mesh is not assigned.
		if(meshFilter != null)
			meshFilter.sharedMesh = mesh;

		// A scale of (1, -1, 1) mirrors the mesh on y, paired with the fixed position offset.
		path.transform.localScale = PATH_ROTATE;
		path.transform.position = PATH_POSITION;
		
	}

	private void GenPathAround(Vector2 corner, Vector2 size, DragObject _facility)
	{
		// Walks every cell of the object's footprint, truncating size to whole cells; cells
		// reported as gaps get no path.
		for (int loop1 = 0; loop1 < (int)size.x; loop1++) {
			for (int loop2 = 0; loop2 < (int)size.y; loop2++) {
				if(_facility.IsGapCellInSquare(loop1, loop2))
					continue;

				GenPathAroundCorner(corner.x + loop1, corner.y + loop2);
				
			}
		}
		
	}
	
	private void GenPathAroundCorner(float cornerX, float cornerY)
	{
		// Each cell gets nine quads: a 0.8 by 0.8 centre starting 0.2 into the cell, four 0.2-wide
		// side strips and four 0.2 corner squares. The ring spans 1.2 cells, so one cell's right
		// strip lands exactly on the next cell's left strip, which AddMesh then merges.
		Vector2 cornerSize = new Vector2(0.2f, 0.2f);
		
		Vector2 cornerFixed = new Vector2(cornerX + cornerSize.x, cornerY + cornerSize.y);
		
		Vector2 quardSize = new Vector2(0.8f, 0.8f);
		
		MeshBase mesh = null;
		
		//Center
		mesh = GetQuard(new Vector2(cornerFixed.x, cornerFixed.y), new Vector2(quardSize.x, quardSize.x));
		mesh.index = MeshPart.Center;
		// connectPoints flags which sides touch path: x is left, y bottom, z right and w top; the
		// centre touches all four.
		mesh.connectPoints = new Vector4(1, 1, 1, 1);
		AddMesh(mesh);
		
		//Top
		mesh = GetQuard(new Vector2(cornerFixed.x, cornerFixed.y  + quardSize.y), new Vector2(quardSize.x, cornerSize.y));
		mesh.index = MeshPart.Top;
		mesh.connectPoints = new Vector4(1, 1, 1, 0);
		AddMesh(mesh);
		
		//Right
		mesh = GetQuard(new Vector2(cornerFixed.x + quardSize.x, cornerFixed.y), new Vector2(cornerSize.x, quardSize.y));
		mesh.index = MeshPart.Right;
		mesh.connectPoints = new Vector4(1, 1, 0, 1);
		AddMesh(mesh);
		
		//Bottom
		mesh = GetQuard(new Vector2(cornerFixed.x, cornerFixed.y - cornerSize.y), new Vector2(quardSize.x, cornerSize.y));
		mesh.index = MeshPart.Bottom;
		mesh.connectPoints = new Vector4(1, 0, 1, 1);
		AddMesh(mesh);
		
		//Left
		mesh = GetQuard(new Vector2(cornerFixed.x - cornerSize.x, cornerFixed.y), new Vector2(cornerSize.x, quardSize.y));
		mesh.index = MeshPart.Left;
		mesh.connectPoints = new Vector4(0, 1, 1, 1);
		AddMesh(mesh);
		
		//TopLeft
		mesh = GetQuard(new Vector2(cornerFixed.x - cornerSize.x, cornerFixed.y + quardSize.y), cornerSize);
		mesh.index = MeshPart.TopLeft;
		mesh.connectPoints = new Vector4(0, 1, 1, 0);
		AddMesh(mesh);
		
		//TopRight
		mesh = GetQuard(new Vector2(cornerFixed.x + quardSize.x, cornerFixed.y + quardSize.y), cornerSize);
		mesh.index = MeshPart.TopRight;
		mesh.connectPoints = new Vector4(1, 1, 0, 0);
		AddMesh(mesh);
		
		//BottomLeft
		mesh = GetQuard(new Vector2(cornerFixed.x - cornerSize.x, cornerFixed.y - cornerSize.y), cornerSize);
		mesh.index = MeshPart.BottomLeft;
		mesh.connectPoints = new Vector4(0, 0, 1, 1);
		AddMesh(mesh);
		
		//BottomRight
		mesh = GetQuard(new Vector2(cornerFixed.x + quardSize.x, cornerFixed.y - cornerSize.y), cornerSize);
		mesh.index = MeshPart.BottomRight;
		mesh.connectPoints = new Vector4(1, 0, 0, 1);
		AddMesh(mesh);
	}
	
	/// <summary>
	/// A quad at a new position keeps its own side flags and texture piece. When a quad already
	/// sits there, the new one is dropped: its flags are added into totalPoints as raw counts and
	/// OR-ed into connectPoints (clamped to 0 or 1), and then the texture is chosen again.
	/// </summary>
	private void AddMesh(MeshBase mesh)
	{
		var dupMesh = CheckDuplicateMesh(mesh);

		if(dupMesh == null) {
			mesh.totalPoints = mesh.connectPoints;
			mesh.UpdateUvs(GenUvs(mesh.index));
			meshes.Add(mesh);
		} else {
			dupMesh.totalPoints += mesh.connectPoints;
			dupMesh.connectPoints += mesh.connectPoints;
			dupMesh.connectPoints.w = dupMesh.connectPoints.w > 0 ? 1 : 0;
			dupMesh.connectPoints.x = dupMesh.connectPoints.x > 0 ? 1 : 0;
			dupMesh.connectPoints.y = dupMesh.connectPoints.y > 0 ? 1 : 0;
			dupMesh.connectPoints.z = dupMesh.connectPoints.z > 0 ? 1 : 0;

			//3 Center
			if(dupMesh.connectPoints == new Vector4(0, 1, 1, 1))
				dupMesh.UpdateUvs(GenUvs(MeshPart.CenterLeft));
			else if(dupMesh.connectPoints == new Vector4(1, 1, 1, 0))
				dupMesh.UpdateUvs(GenUvs(MeshPart.CenterTop));
			else if(dupMesh.connectPoints == new Vector4(1, 0, 1, 1))
				dupMesh.UpdateUvs(GenUvs(MeshPart.CenterBottom));
			else if(dupMesh.connectPoints == new Vector4(1, 1, 0, 1))
				dupMesh.UpdateUvs(GenUvs(MeshPart.CenterRight));

			//4 Center
			else if(dupMesh.connectPoints == new Vector4(1, 1, 1, 1)) {
				// Worked example: cell A's right strip (1,1,0,1) merged with cell B's left strip
				// (0,1,1,1) gives connect (1,1,1,1) and total (1,2,1,2), which maps to the plain
				// Center piece. Three set flags mean one outer edge remains, which the branches
				// above pick.
				if(dupMesh.totalPoints == new Vector4(1, 2, 1, 2) ||
				   dupMesh.totalPoints == new Vector4(2, 1, 2, 1) ||
				   dupMesh.totalPoints == new Vector4(2, 2, 2, 2))
					dupMesh.UpdateUvs(GenUvs(MeshPart.Center));
				else if(dupMesh.totalPoints == new Vector4(1, 1, 2, 2))
					dupMesh.UpdateUvs(GenUvs(MeshPart.CenterTopRight));
				else if(dupMesh.totalPoints == new Vector4(2, 2, 1, 1))
					dupMesh.UpdateUvs(GenUvs(MeshPart.CenterBottomLeft));
				else if(dupMesh.totalPoints == new Vector4(1, 2, 2, 1))
					dupMesh.UpdateUvs(GenUvs(MeshPart.CenterBottomRight));
				else if(dupMesh.totalPoints == new Vector4(2, 1, 1, 2))
					dupMesh.UpdateUvs(GenUvs(MeshPart.CenterTopLeft));
				else if(dupMesh.connectPoints == dupMesh.totalPoints) {
					// Here every side was touched exactly once, so the incoming quad's part
					// decides the orientation; merges never update the stored quad's index.
					if(mesh.index == MeshPart.TopLeft || mesh.index == MeshPart.BottomRight)
						dupMesh.UpdateUvs(GenUvs(MeshPart.CenterLeftRight));
					else
						dupMesh.UpdateUvs(GenUvs(MeshPart.CenterTopBottom));
				}
			}
		}
	}
	
	/// <summary>
	/// Linear scan over the quads kept so far; the first match wins.
	/// </summary>
	private MeshBase CheckDuplicateMesh(MeshBase mesh)
	{
		foreach (MeshBase m in meshes) {
			if(m.IsDuplicate(mesh))
				return m;
		}

		return null;
	}
	
	/// <summary>
	/// Builds four world-space corners in the order corner, +x, +x+y, +y, which matches the UV
	/// order in GenUvs. Triangle indices are offset by meshes.Count * 4 because CreateMesh appends
	/// quads in list order and each kept quad holds four vertices; a quad dropped as a duplicate
	/// never shifts later offsets.
	/// </summary>
	private MeshBase GetQuard(Vector2 corner, Vector2 size)
	{
		MeshBase quard = new MeshBase();
		
		Vector3[] points = new Vector3[4];
		points[0] = (HomeManager.GetCornerPosition(corner.x, corner.y));
		points[1] = (HomeManager.GetCornerPosition(corner.x + size.x, corner.y));
		points[2] = (HomeManager.GetCornerPosition(corner.x + size.x, corner.y + size.y));
		points[3] = (HomeManager.GetCornerPosition(corner.x, corner.y + size.y));
		
		quard.corner = corner;
		quard.size = size;
		quard.AddQuard(points);
		
		int index = meshes.Count * 4;
		quard.AddTriangle(index, index + 1, index + 2);
		quard.AddTriangle(index, index + 2, index + 3);
		
		return quard;
	}
	
	public Mesh CreateMesh()
	{
		Mesh mesh = new Mesh();
		
		List<Vector3> vertices 	= new List<Vector3>();
		List<int> indices 		= new List<int>();
		List<Vector3> normals 	= new List<Vector3>();
		List<Vector2> uvs 		= new List<Vector2>();
		
		foreach (MeshBase m in meshes) {
			vertices.AddRange(m.Vertices);
			indices.AddRange(m.Indices);
			normals.AddRange(m.Normals);
			uvs.AddRange(m.UVs);
		}
		
		mesh.vertices = vertices.ToArray();
		mesh.triangles = indices.ToArray();
		
		// Normals and UVs are assigned only when their counts match the vertex count; a part with
		// no case in GenUvs yields zero UVs and leaves the whole mesh without UVs.
		if (normals.Count == vertices.Count) mesh.normals = normals.ToArray();
		if (uvs.Count == vertices.Count) mesh.uv = uvs.ToArray();
		
		mesh.RecalculateBounds();
		
		return mesh;
	}
	
	/// <summary>
	/// Returns four UVs in AddQuard's vertex order, rotating or mirroring one texture rectangle per
	/// part. Single parts and three-sided merges use the v 0.5 to 1 band; the other merges use
	/// 0.2-wide columns of the v 0 to 0.5 band.
	/// </summary>
	public Vector2[] GenUvs(MeshPart pos)
	{
		List<Vector2> uvs = new List<Vector2>();
		
		switch (pos) {
		case MeshPart.Top:
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0,  0.5f));
			uvs.Add(new Vector2(0,  1));
			uvs.Add(new Vector2(0.8f,1));
			break;
		case MeshPart.Right:
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0,1));
			uvs.Add(new Vector2(0,0.5f));
			break;
		case MeshPart.Bottom:
			uvs.Add(new Vector2(0,  1));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0,	 0.5f));
			break;
		case MeshPart.Left:
			uvs.Add(new Vector2(0,  1));
			uvs.Add(new Vector2(0,  0.5f));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			break;
		case MeshPart.TopLeft:
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(1,  0.5f));
			uvs.Add(new Vector2(1,  1));
			break;
		case MeshPart.TopRight:
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(1,  1));
			uvs.Add(new Vector2(1,0.5f));
			break;
		case MeshPart.BottomLeft:
			uvs.Add(new Vector2(1,  1));
			uvs.Add(new Vector2(1,  0.5f));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			break;
		case MeshPart.BottomRight:
			uvs.Add(new Vector2(1,  0.5f));
			uvs.Add(new Vector2(1,  1));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0.8f,0.5f));
			break;
			
		case MeshPart.Center:
			uvs.Add(new Vector2(0.2f,0));
			uvs.Add(new Vector2(0.2f,0.5f));
			uvs.Add(new Vector2(0.4f,0.5f));
			uvs.Add(new Vector2(0.4f,0));
			break;
		case MeshPart.CenterTop:
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.6f,0.5f));
			uvs.Add(new Vector2(0.6f,1));
			uvs.Add(new Vector2(0.8f,1));
			break;
		case MeshPart.CenterRight:
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0.6f,1));
			uvs.Add(new Vector2(0.6f,0.5f));
			break;
		case MeshPart.CenterBottom:
			uvs.Add(new Vector2(0.6f,1));
			uvs.Add(new Vector2(0.8f,1));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.6f,0.5f));
			break;
		case MeshPart.CenterLeft:
			uvs.Add(new Vector2(0.6f,1));
			uvs.Add(new Vector2(0.6f,0.5f));
			uvs.Add(new Vector2(0.8f,0.5f));
			uvs.Add(new Vector2(0.8f,1));
			break;
			
		case MeshPart.CenterTopLeft:
			uvs.Add(new Vector2(0.6f,0.5f));
			uvs.Add(new Vector2(0.6f,0));
			uvs.Add(new Vector2(0.4f,0));
			uvs.Add(new Vector2(0.4f,0.5f));
			break;
		case MeshPart.CenterBottomRight:
			uvs.Add(new Vector2(0.4f,0));
			uvs.Add(new Vector2(0.4f,0.5f));
			uvs.Add(new Vector2(0.6f,0.5f));
			uvs.Add(new Vector2(0.6f,0));
			break;
		case MeshPart.CenterBottomLeft:
			uvs.Add(new Vector2(0.4f,0.5f));
			uvs.Add(new Vector2(0.6f,0.5f));
			uvs.Add(new Vector2(0.6f,0));
			uvs.Add(new Vector2(0.4f,0));
			break;
		case MeshPart.CenterTopRight:
			uvs.Add(new Vector2(0.6f,0));
			uvs.Add(new Vector2(0.4f,0));
			uvs.Add(new Vector2(0.4f,0.5f));
			uvs.Add(new Vector2(0.6f,0.5f));
			break;
			
		case MeshPart.CenterTopBottom:
			uvs.Add(new Vector2(0,0));
			uvs.Add(new Vector2(0,0.5f));
			uvs.Add(new Vector2(0.2f,0.5f));
			uvs.Add(new Vector2(0.2f,0));
			break;
		case MeshPart.CenterLeftRight:
			uvs.Add(new Vector2(0.2f,0));
			uvs.Add(new Vector2(0,0));
			uvs.Add(new Vector2(0,0.5f));
			uvs.Add(new Vector2(0.2f,0.5f));
			break;
		}
		
		// Parts with no case return an empty array.
		return uvs.ToArray();
	}
}

/// <summary>
/// One quad of the path: its grid rectangle, its part, its side flags, and its own vertex, normal,
/// UV and index lists, which CreateMesh concatenates.
/// </summary>
public class MeshBase
{
	public Vector2 corner;
	
	public Vector2 size;
	
	public MeshPart index;
		
	/// <summary>
	/// Per-side 0/1 flags (x left, y bottom, z right, w top), OR-ed together on each merge.
	/// </summary>
	public Vector4 connectPoints;
	
	/// <summary>
	/// Unclamped sum of the side flags of every quad merged here; AddMesh reads it to tell merges
	/// apart.
	/// </summary>
	public Vector4 totalPoints;

	private List<Vector3> m_Vertices = new List<Vector3>();
	
	private List<Vector3> m_Normals = new List<Vector3>();
	
	private List<Vector2> m_UVs = new List<Vector2>();
	
	private List<int> m_Indices = new List<int>();
		
	public List<Vector3> Vertices{ get { return m_Vertices; } }	
	
	public List<Vector3> Normals{ get { return m_Normals; } }
	
	public List<Vector2> UVs{ get { return m_UVs; } }
	
	public List<int> Indices{ get { return m_Indices; } }
	
	public void AddTriangle(int index0, int index1, int index2)
	{
		m_Indices.Add(index0);
		m_Indices.Add(index1);
		m_Indices.Add(index2);
	}
	
	public void AddTriangle(Vector3 corner0, Vector3 corner1, Vector3 corner2)
	{
		// Flat normal from the winding; the indices refer to this MeshBase's own vertex count, not
		// to the combined mesh.
		Vector3 normal = Vector3.Cross(corner1 - corner0, corner2 - corner0).normalized;
		
		Vertices.Add(corner0);
		UVs.Add(new Vector2(0, 0));
		Normals.Add(normal);
		
		Vertices.Add(corner1);
		UVs.Add(new Vector2(0, 1));
		Normals.Add(normal);
		
		Vertices.Add(corner2);
		UVs.Add(new Vector2(1, 1));
		Normals.Add(normal);
		
		int index = Vertices.Count - 3;
		AddTriangle(index, index + 1, index + 2);
	}
	
	/// <summary>
	/// Adds four vertices with placeholder UVs and downward normals but no triangles; GetQuard adds
	/// the triangles and AddMesh replaces the UVs.
	/// </summary>
	public void AddQuard(Vector3[] vertices)
	{
		Vertices.Add(vertices[0]);
		UVs.Add(new Vector2(0, 0));
		Normals.Add(-Vector3.up);
		
		Vertices.Add(vertices[1]);
		UVs.Add(new Vector2(0, 1));
		Normals.Add(-Vector3.up);
		
		Vertices.Add(vertices[2]);
		UVs.Add(new Vector2(0.5f, 1f));
		Normals.Add(-Vector3.up);
		
		Vertices.Add(vertices[3]);
		UVs.Add(new Vector2(0.5f, 0));
		Normals.Add(-Vector3.up);
	}
	
	public void UpdateUvs(Vector2[] uvs)
	{
		UVs.Clear();
		UVs.AddRange(uvs);
	}

	public bool IsDuplicate(MeshBase mesh)
	{
		float DELTA_VALUE = 0.1f;
		
		float deltaCornerX = Mathf.Abs(this.corner.x - mesh.corner.x);
		float deltaCornerY = Mathf.Abs(this.corner.y - mesh.corner.y);

		float deltaSizeX = Mathf.Abs(this.size.x - mesh.size.x);
		float deltaSizeY = Mathf.Abs(this.size.y - mesh.size.y);

		// Matches when the corners are within 0.1 on x and on y and deltaSizeX minus deltaSizeY is
		// below 0.1. Quad corners here differ by at least 0.2, so distinct positions never match.
		if(deltaCornerX < DELTA_VALUE && deltaCornerY < DELTA_VALUE && (deltaSizeX - deltaSizeY) < DELTA_VALUE)
			return true;

		return false;
	}
}
