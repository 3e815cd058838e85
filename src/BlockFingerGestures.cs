using UnityEngine;

/// <summary>
/// Class should be attached to all blocking process.
/// </summary>
public class BlockFingerGestures : MonoBehaviour
{
    [SerializeField]
    private bool isAuto;

    /// <summary>
    /// Block only in special seen.
    /// </summary>
    private static readonly string[] BLOCK_SCENES = new string[]{
        "Farm"
    };

    private FingerGestures finger;

    private static int _blockCount = 0;

	/// <summary>
	/// Get the specified obj.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static BlockFingerGestures Get(GameObject obj, bool isAutoBlock = false)
    {
        var block = obj.GetComponent<BlockFingerGestures>();

        if (block == null)
        {
            block = obj.AddComponent<BlockFingerGestures>();
        }

        block.isAuto = isAutoBlock;

        return block;
    }

    void Awake()
    {
        // Looked up once. Without a FingerGestures object, SetBlock changes nothing, not even the
        // shared count.
        finger = FindObjectOfType<FingerGestures>();
    }

    void OnEnable()
    {
        if(isAuto)
            SetBlock(true);
    }

    void OnDestroy()
    {
        if(FindObjectOfType<BlockFingerGestures>() == null)
            SetBlock(false);
    }

    void OnDisable()
    {
        if(isAuto)
            SetBlock(false);
    }

    /// <summary>
    /// Sets the block.
    /// </summary>
    /// <param name="isBlock">If set to <c>true</c> is block.</param>
    public void SetBlock(bool isBlock)
    {
        if (isBlock)
        {
            // Blocking takes effect only in BLOCK_SCENES; unblocking is not filtered by scene.
            var dest = System.Array.Find(BLOCK_SCENES, (string s) =>
                s == Application.loadedLevelName);

            if (dest == null)
            {
                return;
            }
        }

        if (finger != null) {

            if (isBlock)
            {
                ++_blockCount;
            }
            else if (_blockCount >= 1)
            {
                --_blockCount;
            }

            // Two blocks give a count of 2. One release leaves 1 and gestures stay off; the second
            // release turns them back on.
            finger.enabled = !isBlock && _blockCount == 0;
        }
    }
}
