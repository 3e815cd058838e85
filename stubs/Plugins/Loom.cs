// Replaces Loom: RunAsync runs work on a pool thread; QueueOnMainThread hands actions to the frame loop; RunCoroutine starts a coroutine on a kept object.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static Loom current;

    public static void Initialize()
    {
        if (current == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            current = go.AddComponent<Loom>();
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        Engine.Post(action);
    }

    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Engine.Post(() => Debug.LogException(e));
            }
        });
    }

    public static Coroutine RunCoroutine(IEnumerator routine)
    {
        Initialize();
        return current.StartCoroutine(routine);
    }
}
