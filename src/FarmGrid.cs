/*
 * Builds a flat farm grid as one mesh of unit squares on the x/z plane. Each square is textured
 * from one atlas according to whether it sits on a corner, an edge or the interior. GenerateMesh
 * resets three shared lists and calls AddSquare once per square, which appends four vertices, four
 * UVs and two triangles. It then copies the lists into a new Mesh on the object's MeshFilter.
 * Awake must run first, because AddSquare reads myTransform to offset every vertex, and
 * GetInstance instantiates the prefab when no instance has registered itself yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmGrid : MonoBehaviour
{

    /// <summary>
    /// Set by the Awake of whichever FarmGrid woke most recently, and again by GetInstance after it
    /// instantiates the prefab.
    /// </summary>
    private static FarmGrid staticScript;
    private Transform myTransform;
    /// <summary>
    /// Filled in lockstep by AddSquare: each square adds four vertices and four uvs, so both lists
    /// keep equal length, which Unity requires when the arrays are assigned to the mesh.
    /// </summary>
    private List<Vector3> vertices;
    private List<Vector2> uvs;
    private List<int> triangles;
    /// <summary>
    /// Compared against the requested size in GenerateMesh to skip a rebuild; both start at zero.
    /// </summary>
    private int currentSquareSizeX;
    private int currentSquareSizeZ;

    public Transform MyTransform
    {
        set
        {
            myTransform = value;
        }
        get
        {
            return myTransform;
        }
    }

    /// <summary>
    /// Returns the registered instance, or loads and instantiates the FarmGrid prefab when there is
    /// none. Instantiate runs Awake on the copy, which already registers it, and the GetComponent
    /// assignment then sets the same reference.
    /// </summary>
    public static FarmGrid GetInstance()
    {
        if (staticScript == null)
        {
            GameObject farmlandPrefab = ResourcesManager.Load("Prefabs/Home/Squares/FarmGrid", true) as GameObject;
            farmlandPrefab = (GameObject)Object.Instantiate(farmlandPrefab);
            staticScript = farmlandPrefab.GetComponent<FarmGrid>();
        }

        return staticScript;
    }

    void Awake()
    {
        staticScript = this;
        myTransform = transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GenerateMesh(int squareSizeX, int squareSizeZ)
    {
        // A request equal to the stored size leaves the existing mesh untouched; while the fields
        // are zero, a 0 by 0 request returns here.
        if (currentSquareSizeX == squareSizeX && currentSquareSizeZ == squareSizeZ)
        {
            return;
        }

        // A fresh Mesh is assigned on every rebuild, so no vertex or triangle data from an earlier
        // grid carries over.
        Mesh m = new Mesh();
        gameObject.GetComponent<MeshFilter>().mesh = m;
        Mesh mesh = m;
        mesh.name = "FarmGrid";

        int tileNum = (squareSizeX + 1) * (squareSizeZ + 1);
        int count = squareSizeX * squareSizeZ;
        vertices = new List<Vector3>();
        uvs = new List<Vector2>();
        triangles = new List<int>();

        // Squares are numbered from 1, which AddSquare's edge tests against 1 and max rely on.
        // Example: a 3 by 2 grid gives six calls, 24 vertices, 24 UVs and 36 triangle indices.
        for (int squareX = 1; squareX <= squareSizeX; squareX++)
        {
            for (int squareZ = 1; squareZ <= squareSizeZ; squareZ++)
            {
                AddSquare(squareX, squareZ, squareSizeX, squareSizeZ);
            }
        }


        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.Optimize();
        mesh.RecalculateNormals();

        // The vertices already include the object's x/z position, so the transform is moved to x =
        // 0, z = 0 to keep that offset from being applied a second time; the height is kept.
        myTransform.position = new Vector3(0, myTransform.position.y, 0);
    }

    /// <summary>
    /// Appends one unit square whose far corner is (squareX, squareZ) relative to the object's
    /// position. It picks an atlas cell from the square's place on the grid and indexes two
    /// triangles against the four vertices it just added.
    /// </summary>
    void AddSquare(int squareX, int squareZ, int maxX, int maxZ)
    {
        // Create a new square and insert the vertices into the vertices-list

        int type = squareX * squareZ;
        // Order is (x-1, z-1), (x-1, z), (x, z), (x, z-1); each UV block below lists its
        // coordinates in this same order, and the triangle indices at the end depend on it.
        // Example: square (1,1) at the origin spans (0,0,0) to (1,0,1).
        vertices.Add(new Vector3(myTransform.position.x + squareX - 1, 0f, myTransform.position.z + squareZ - 1));
        vertices.Add(new Vector3(myTransform.position.x + squareX - 1, 0f, myTransform.position.z + squareZ));
        vertices.Add(new Vector3(myTransform.position.x + squareX, 0f, myTransform.position.z + squareZ));
        vertices.Add(new Vector3(myTransform.position.x + squareX, 0f, myTransform.position.z + squareZ - 1));

        // Reduces to the square lying on any outer row or column. Every branch inside, corners
        // included, adds exactly four UVs, so each square still gets one UV per vertex.
        if ((squareZ == 1 || squareX == 1) || (squareZ == maxZ || squareX == 1) || (squareZ == 1 || squareX == maxX) || (squareZ == maxZ || squareX == maxX))
        {
            // borderLine/Corner

            if ((squareZ == 1) && (squareX != 1) && (squareX != maxX))
            {
                // Lower Borderline
                if ((squareX + squareZ) % 2 == 0)
                {
                    // Edge branches exclude the end columns, so corners fall through to the corner
                    // branches further down. Each block selects one 0.25 by 0.25 atlas cell, and
                    // the parity of squareX + squareZ alternates between two cells to form a
                    // checkerboard.
                    uvs.Add(new Vector2(0.75f, 0.5f));
                    uvs.Add(new Vector2(0.75f, 0.25f));
                    uvs.Add(new Vector2(1f, 0.25f));
                    uvs.Add(new Vector2(1f, 0.5f));
                }
                else
                {
                    // Example: square (2,1) has the odd sum 3 and takes the cell spanning u 0.5 to
                    // 0.75, v 0.25 to 0.5.
                    uvs.Add(new Vector2(0.5f, 0.5f));
                    uvs.Add(new Vector2(0.5f, 0.25f));
                    uvs.Add(new Vector2(0.75f, 0.25f));
                    uvs.Add(new Vector2(0.75f, 0.5f));
                }
            }
            else if ((squareZ == maxZ) && (squareX != 1) && (squareX != maxX))
            {
                // Upper Borderline
                if ((squareX + squareZ) % 2 == 0)
                {
                    // The upper edge reuses the lower edge's cells with the v coordinates swapped,
                    // flipping the cell vertically.
                    uvs.Add(new Vector2(0.75f, 0.25f));
                    uvs.Add(new Vector2(0.75f, 0.5f));
                    uvs.Add(new Vector2(1f, 0.5f));
                    uvs.Add(new Vector2(1f, 0.25f));
                }
                else
                {
                    uvs.Add(new Vector2(0.5f, 0.25f));
                    uvs.Add(new Vector2(0.5f, 0.5f));
                    uvs.Add(new Vector2(0.75f, 0.5f));
                    uvs.Add(new Vector2(0.75f, 0.25f));
                }
            }
            else if ((squareX == 1) && (squareZ != 1) && (squareZ != maxZ))
            {
                // Left Borderline
                if ((squareX + squareZ) % 2 == 0)
                {
                    // Side edges use the atlas column from u 0.75 to 1, with parity choosing v 0.5
                    // to 0.75 or v 0.75 to 1.
                    uvs.Add(new Vector2(1f, 0.5f));
                    uvs.Add(new Vector2(1f, 0.75f));
                    uvs.Add(new Vector2(0.75f, 0.75f));
                    uvs.Add(new Vector2(0.75f, 0.5f));
                }
                else
                {
                    uvs.Add(new Vector2(1f, 0.75f));
                    uvs.Add(new Vector2(1f, 1f));
                    uvs.Add(new Vector2(0.75f, 1f));
                    uvs.Add(new Vector2(0.75f, 0.75f));
                }
            }
            else if ((squareX == maxX) && (squareZ != 1) && (squareZ != maxZ))
            {
                // Right Borderline
                if ((squareX + squareZ) % 2 == 0)
                {
                    // The right edge mirrors the left edge's cells horizontally by swapping the u
                    // coordinates.
                    uvs.Add(new Vector2(0.75f, 0.5f));
                    uvs.Add(new Vector2(0.75f, 0.75f));
                    uvs.Add(new Vector2(1f, 0.75f));
                    uvs.Add(new Vector2(1f, 0.5f));
                }
                else
                {
                    uvs.Add(new Vector2(0.75f, 0.75f));
                    uvs.Add(new Vector2(0.75f, 1f));
                    uvs.Add(new Vector2(1f, 1f));
                    uvs.Add(new Vector2(1f, 0.75f));
                }
            }
            else if ((squareZ == 1) && (squareX == 1))
            {
                // Lower left Corner
                uvs.Add(new Vector2(0.5f, 0f));
                uvs.Add(new Vector2(0.5f, 0.25f));
                uvs.Add(new Vector2(0.25f, 0.25f));
                uvs.Add(new Vector2(0.25f, 0f));
            }
            else if ((squareZ == maxZ) && (squareX == 1))
            {
                // Upper left Corner
                if ((squareX + squareZ) % 2 == 0)
                {
                    // Corner parity depends only on the grid size. Here the sum is 1 + maxZ, so
                    // maxZ 3 gives 4, which is even, and takes the first cell. The lower-left
                    // corner always sums to 2, which is why it has no parity test.
                    uvs.Add(new Vector2(0f, 0.25f));
                    uvs.Add(new Vector2(0f, 0.5f));
                    uvs.Add(new Vector2(0.25f, 0.5f));
                    uvs.Add(new Vector2(0.25f, 0.25f));
                }
                else
                {
                    uvs.Add(new Vector2(0.5f, 0.25f));
                    uvs.Add(new Vector2(0.5f, 0.5f));
                    uvs.Add(new Vector2(0.25f, 0.5f));
                    uvs.Add(new Vector2(0.25f, 0.25f));
                }
            }
            else if ((squareZ == 1) && (squareX == maxX))
            {
                // Lower right Corner
                if ((squareX + squareZ) % 2 == 0)
                {
                    // The sum here is maxX + 1, so an odd maxX picks the first cell.
                    uvs.Add(new Vector2(0.25f, 0f));
                    uvs.Add(new Vector2(0.25f, 0.25f));
                    uvs.Add(new Vector2(0.5f, 0.25f));
                    uvs.Add(new Vector2(0.5f, 0f));
                }
                else
                {
                    uvs.Add(new Vector2(0.25f, 0f));
                    uvs.Add(new Vector2(0.25f, 0.25f));
                    uvs.Add(new Vector2(0f, 0.25f));
                    uvs.Add(new Vector2(0f, 0f));
                }
            }
            else if ((squareZ == maxZ) && (squareX == maxX))
            {
                // Upper right Corner
                if ((squareX + squareZ) % 2 == 0)
                {
                    // The sum here is maxX + maxZ, e.g. a 4 by 3 grid gives 7, which is odd, and
                    // takes the second cell.
                    uvs.Add(new Vector2(0.25f, 0.25f));
                    uvs.Add(new Vector2(0.25f, 0.5f));
                    uvs.Add(new Vector2(0f, 0.5f));
                    uvs.Add(new Vector2(0f, 0.25f));
                }
                else
                {
                    uvs.Add(new Vector2(0.25f, 0.25f));
                    uvs.Add(new Vector2(0.25f, 0.5f));
                    uvs.Add(new Vector2(0.5f, 0.5f));
                    uvs.Add(new Vector2(0.5f, 0.25f));
                }
            }

        }
        else
        {
            // Inside field

            if ((squareX + squareZ) % 2 == 0)
            {
                // Interior squares alternate between two stacked cells in the u 0.5 to 0.75
                // column; e.g. square (2,2) sums to 4 and takes v 0.75 to 1.
                uvs.Add(new Vector2(0.5f, 0.75f));
                uvs.Add(new Vector2(0.5f, 1));
                uvs.Add(new Vector2(0.75f, 1));
                uvs.Add(new Vector2(0.75f, 0.75f));
            }
            else
            {
                uvs.Add(new Vector2(0.5f, 0.5f));
                uvs.Add(new Vector2(0.5f, 0.75f));
                uvs.Add(new Vector2(0.75f, 0.75f));
                uvs.Add(new Vector2(0.75f, 0.5f));
            }

        }

        // Make two triangels from the current square
        triangles.Add(vertices.Count - 4);
        // Indices count back from the end of the vertex list, so they address the four vertices
        // just added. For the first square they are 0, 1, 3 and 3, 1, 2, which splits it along the
        // diagonal from (x-1, z) to (x, z-1).
        triangles.Add(vertices.Count - 3);
        triangles.Add(vertices.Count - 1);

        triangles.Add(vertices.Count - 1);
        triangles.Add(vertices.Count - 3);
        triangles.Add(vertices.Count - 2);
    }

    /// <summary>
    /// Returns true for a square on any outer row or column, the same test that the condition in
    /// AddSquare reduces to.
    /// </summary>
    bool IsBorderLine(int squareX, int squareZ, int maxX, int maxZ)
    {
        // Left
        if (squareX == 1)
        {
            return true;
        }

        // Right
        if (squareX == maxX)
        {
            return true;
        }

        // Lower
        if (squareZ == 1)
        {
            return true;
        }

        // Upper
        if (squareZ == maxZ)
        {
            return true;
        }

        return false;
    }
}
