using System;
using UnityEngine;

/// <summary>
/// Loads a model prefab (Resources first, then the asset bundles) as a child of this object.
/// Get loads it on first use; Load also reports the result to onLoadCallback.
/// </summary>
public class ModelLoader : MonoBehaviour
{
    [SerializeField]
    private string modelPath;

    public Action<bool, GameObject> onLoadCallback;

    public GameObject Model { get; private set; }

    public void Load()
    {
        LoadModel();
        if (onLoadCallback != null)
        {
            onLoadCallback(Model != null, Model);
        }
    }

    public T Get<T>() where T : Component
    {
        LoadModel();
        return Model != null ? Model.GetComponent<T>() : null;
    }

    private void LoadModel()
    {
        if (Model != null)
        {
            return;
        }
        GameObject prefab = ResourcesManager.Load(modelPath, true) as GameObject;
        if (prefab != null)
        {
            Model = Instantiate(prefab) as GameObject;
            Model.transform.parent = transform;
            Model.transform.localPosition = Vector3.zero;
            Model.transform.localEulerAngles = Vector3.zero;
            Model.transform.localScale = Vector3.one;
        }
    }
}
