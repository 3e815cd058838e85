/*
 * Slides the object named "Sphere" to the right each frame until it reaches the screen center, and
 * draws an IMGUI race table over the header and body textures. Start builds the solid-color
 * textures that the table rows and grid lines use, so OnGUI relies on Start having run first. The
 * number of rows comes from GameModel.Instance.listHorse. Two buttons either log the sphere's
 * position in this object's local space or snap the sphere to the screen center.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public Texture header;
    public Texture body;
    private Texture2D textureBlack;
    /// <summary>
    /// The two row backgrounds, green then gray, chosen by whether the row index is even or odd.
    /// </summary>
    private Texture2D[] textures;
    private GameObject target;
    /// <summary>
    /// Becomes true once the sphere reaches the center, and Update stops moving it from then on.
    /// </summary>
    private bool isCenter;

    // Use this for initialization
    void Start()
    {
        textureBlack = MakeTex(10, 10, Color.black);
        textures = new Texture2D[2];
        textures[0] = MakeTex(10, 10, Color.green);
        textures[1] = MakeTex(10, 10, Color.gray);

        // Compares truncation with rounding: 9.8 logs 9 when truncated but 10 when rounded, while
        // 9.2 and 9.3 give 9 either way.
        Debug.Log(System.Math.Truncate(9.8f));
        Debug.Log(System.Math.Truncate(9.2f));
        Debug.Log(Mathf.RoundToInt(9.8f));
        Debug.Log(Mathf.RoundToInt(9.3f));

        target = GameObject.Find("Sphere");

    }

    // Update is called once per frame
    void Update()
    {
        if (isCenter)
        {
            return;
        }
        // Moves the sphere 2 world units per second along x, which is about 0.033 per frame at 60
        // fps.
        Vector3 vt3 = new Vector3(Time.deltaTime * 2f, 0, 0);
        target.transform.position += vt3;

        // Converts the screen center to world space; the z argument is target z minus camera z, so
        // a camera at -10 and a sphere at 0 give a depth of 10.
        Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -Camera.main.transform.position.z + target.transform.position.z));
        Vector3 direct = target.transform.position - center;
        Debug.Log(target.transform.position + " center " + center + " direct " + direct + " -> " + direct.magnitude);
        // Only x is compared, and the band is 0.1 wide, which is larger than the 0.033 step the
        // sphere takes per frame at 60 fps.
        if (Mathf.Abs(target.transform.position.x - center.x) <= 0.05f)
        {
            Debug.Log("is center");
            isCenter = true;
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 30), "Inverse"))
        {
            GameObject target = GameObject.Find("Sphere");

            Vector3 val = transform.InverseTransformPoint(target.transform.localPosition);
            Debug.Log(string.Format("inverse-> ({0},{1},{2})", val.x, val.y, val.z));
        }

        if (GUI.Button(new Rect(0, 200, 100, 30), "Transform"))
        {
            GameObject target = GameObject.Find("Sphere");
            target.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -Camera.main.transform.position.z + target.transform.position.z));
        }

        GUIStyle style4LineGUI = new GUIStyle();

        GUILayout.BeginArea(new Rect(Screen.width * 0.05f, 10, Screen.width * 0.9f, Screen.height * 0.2f), header);
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(Screen.width * 0.05f, Screen.height * 0.2f, Screen.width * 0.9f, Screen.height), body);
        GUILayout.Label("Tokyo coures           2000m", GUILayout.Width(Screen.width));

        for (int i = 0; i < GameModel.Instance.listHorse.Count; i++)
        {
            DrawHorLine();
            // The background has to be set before BeginHorizontal, which reads the style; i % 2
            // alternates the rows between green and gray.
            style4LineGUI.normal.background = textures[i % 2];
            GUILayout.BeginHorizontal(style4LineGUI, GUILayout.Height(30));
            DrawVerLine();
            GUILayout.Label((i + 1).ToString(), GUILayout.Width(Screen.width * 0.1f));
            DrawVerLine();
            GUILayout.Label("aaa", GUILayout.Width(Screen.width * 0.16f));
            DrawVerLine();
            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();
    }

    void DrawVerLine()
    {
        GUIStyle _loggerGUIStyleLine = new GUIStyle();
        _loggerGUIStyleLine.normal.background = textureBlack;
        _loggerGUIStyleLine.fontSize = 1;
        // A black-backed vertical block 0.01 wide, holding a 35-high label with font size 1, draws
        // a thin divider between columns.
        GUILayout.BeginVertical(_loggerGUIStyleLine, GUILayout.Width(0.01f));
        GUILayout.Label("x", _loggerGUIStyleLine, GUILayout.Height(35));
        GUILayout.EndVertical();
    }

    void DrawHorLine()
    {
        GUIStyle _loggerGUIStyleLine = new GUIStyle();
        _loggerGUIStyleLine.normal.background = textureBlack;
        var size = 2;
        _loggerGUIStyleLine.fontSize = size;
        GUILayout.BeginHorizontal(_loggerGUIStyleLine, GUILayout.Height(0.05f));
        GUILayout.Label("x", _loggerGUIStyleLine, GUILayout.Width(Screen.width * 0.9f));
        GUILayout.EndHorizontal();
    }

    private Texture2D MakeTex(int width, int height, Color col)
    {
        // Fills all width*height pixels with one color; Apply uploads the SetPixels changes, and
        // without it the texture would not show them.
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; ++i)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }
}
