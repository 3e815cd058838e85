/*
 * Places and drives the starting gate model at the head of the race path. The static Instance
 * creates the gate from a prefab on first access and keeps it afterwards. Awake takes the
 * ModelGate from the loader, and InitByPathControl aligns the gate with the path and drops it onto
 * ground of a chosen layer. SetName applies the textures and the main-gate side, optionally
 * mirrors the number plates, and hides plates beyond the horse count. Show, Open and Hide switch
 * the object and play its close and start animations.
 */
using UnityEngine;

public class StartGateManager : MonoBehaviour
{
    private static StartGateManager instance;
    [SerializeField]
    private ModelLoader modelLoader;
    private ModelGate modelGate;

    public static StartGateManager Instance
    {
        get
        {
            if (instance == null)
            {
                // On first access, or after the gate is destroyed, the prefab is loaded and
                // instantiated; later accesses reuse the same component.
                GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/Gate", true)) as GameObject;
                instance = obj.GetComponent<StartGateManager>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (modelLoader != null)
        {
            // Runs during Instantiate when the prefab is active, so modelGate is set before the
            // getter returns.
            modelGate = modelLoader.Get<ModelGate>();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitByPathControl(PathMain pathControl, int layer)
    {
        transform.forward = pathControl.Direction;
        // Keeps only the yaw, so the gate stays upright on a sloping path.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        // Set 0.1 units ahead of the path's first point.
        transform.position = pathControl.GetPointOnPath(0) + pathControl.Direction * 0.1f;

        RaycastHit hit;
        Vector3 point = transform.position;
        int mask = 1 << layer;
        
        // Casts straight down against only the given layer and sits 0.01 above the hit; with no
        // hit the height stays unchanged.
        if (Physics.Raycast(point, -Vector3.up, out hit, Mathf.Infinity, mask))
            point.y = hit.point.y + 0.01f;

        transform.position = point;
    }

    public void SetName(RaceEntity race, bool left, bool reverse = false)
    {
        Texture tex = ResourcesManager.Load<Texture>(
            string.Format("Textures/Gate/{0}", race.World == RaceTrackType.LANVAZA_LEAD ? "gate_tex_lanvaza" : "gate_tex_local"), true);
        modelGate.SetTexture(tex);

        tex = ResourcesManager.Load<Texture>("Textures/Gate/Gate_" + race.track_id, true);
        modelGate.SetTitle(tex);

        // Places the main gate block 7.83 units to one side, depending on which side the track
        // uses.
        if (left)
            modelGate.MainGate.localPosition = new Vector3(7.83f, 0f, -0.2f);
        else
            modelGate.MainGate.localPosition = new Vector3(-7.83f, 0f, -0.2f);
        
        if(reverse)
            ReverseBlock();

        // Turns off number plates from the horse count up; 8 horses on 12 gates hides plates 8
        // through 11.
        for (int i = Mathf.Min(GameModel.Instance.listHorse.Count, modelGate.Gates.Length); i < modelGate.Gates.Length; i++)
        {
            modelGate.GetGate(i).SetActiveNumberGate(false);
        }
    }

    private void ReverseBlock()
    {
        Debug.Log("reverse ");
        // Swaps plates in mirrored pairs; with 5 gates the pairs are (0,4) and (1,3), and the
        // middle plate stays.
        for (int i = 0; i < modelGate.Gates.Length / 2; i++)
        {
            int index = modelGate.Gates.Length - 1 - i;
            SwapPosition(modelGate.GetGate(i).NumberGate.transform, modelGate.GetGate(index).NumberGate.transform);
        }
    }

    private void SwapPosition(Transform transform1, Transform transform2)
    {
        Vector3 temp = transform1.localPosition;
        transform1.localPosition = transform2.localPosition;
        transform2.localPosition = temp;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void Open()
    {
        modelGate.PlayAnimation("start");
    }

    public void Show()
    {
        gameObject.SetActive(true);
        modelGate.PlayAnimation("close");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
