// Scene part of the race track prefab: plain loop paths HorsePath{ground}{side} (one node per 100 m) that the race runs
// along, and the run-out after the goal (WinnePath{ground}), on round the same loop.
using System;
using UnityEngine;

public class RacePath : MonoBehaviour
{
    const int Nodes = 20;

    void Awake()
    {
        foreach (int ground in Enum.GetValues(typeof(PathParams.GroundType)))
        {
            // the first node is a copy of the last: the race drops it and runs the loop round, ending at the last node
            AddPath("HorsePath" + ground + 0, ground * 20f, -1, Nodes - 1);
            AddPath("HorsePath" + ground + 1, ground * 20f + 5f, -1, Nodes - 1);
            AddPath("WinnePath" + ground, ground * 20f, 1, 4);
        }
    }

    void AddPath(string pathName, float wider, int from, int to)
    {
        GameObject go = new GameObject(pathName);
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        iTweenPath path = go.AddComponent<iTweenPath>();
        path.pathName = pathName;
        float radius = Nodes * 100f / (2f * Mathf.PI) + wider;
        for (int k = from; k <= to; k++)
        {
            float a = 2f * Mathf.PI * k / Nodes;
            path.nodes.Add(new Vector3(radius * Mathf.Cos(a), 0f, radius * Mathf.Sin(a)));
        }
        go.SetActive(true);
    }
}
