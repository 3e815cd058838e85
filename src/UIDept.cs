/*
 * After a delay set in the inspector, the dept offset is added to the depth of every UIPanel on
 * this object and all of its descendants.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UIにレイヤーをもたせるスクリプト
/// </summary>
public class UIDept : MonoBehaviour
{
    [SerializeField]
    private float delay;

    // レイヤーの深さ
    [SerializeField]
    public int dept = 15000;

    IEnumerator Start()
    {
        // Waits the configured delay before changing depths. A dept of 0 skips the walk entirely.
        yield return new WaitForSeconds(delay);

        if (dept != 0) {
            Visit(transform);
        }
    }

    void Visit(Transform node)
    {
        UIPanel panel = node.GetComponent<UIPanel>();

        if (panel != null) {
            // The offset is added to each panel's existing depth, so the panels keep their order
            // relative to one another.
            panel.depth += dept;
        }


        for (int i = 0; i < node.childCount; i++) {
            Visit(node.GetChild(i));
        }
    }

    void OnEnable() {
    }

    void OnDisable() {
    }
}
