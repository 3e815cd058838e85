/*
 * Static helpers that instantiate horse prefabs by resource path, optionally attach each instance
 * under a parent with a reset local transform, and return a component from its root. The player
 * and training loaders also start an animation. Because a ModelLoader's Model may not exist yet
 * right after instantiation, that animation is played from a coroutine that waits frame by frame
 * until the model is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseLoader
{
    public static HorseObject LoadHorsePlayer(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorsePlayer", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseObject>();
    }

    public static HorseObject LoadHorsePlayer(Transform parent, HorseAnimationState animation)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorsePlayer", true)) as GameObject;
        // The animation name passed on is the enum value's name from ToString.
        PlayAnimation(obj, animation.ToString());
        SetParent(obj, parent);
        return obj.GetComponent<HorseObject>();
    }

    public static HorseStable LoadHorseStable(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorseStable", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseStable>();
    }

    /// <summary>
    /// Loads the same HorseStable prefab as LoadHorseStable and returns the same component.
    /// </summary>
    public static HorseStable LoadHorseParent(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorseStable", true)) as GameObject;
        SetParent(obj, parent);
        var model = obj.GetComponent<HorseStable>();
        return model;
    }

    public static ScriptHorseTraining LoadHorseTraining(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/TrainingHorseJockeyPrefab", true)) as GameObject;
        PlayAnimation(obj, "RunTraining");
        SetParent(obj, parent);
        return obj.GetComponent<ScriptHorseTraining>();
    }

    public static HorseObjectBase LoadHorseFoal(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorseFoal", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseObjectBase>();
    }

    public static HorseObjectBase LoadHorsePhoto(Transform parent) 
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorsePhoto", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseObjectBase>();
    }

    public static HorseRetire LoadHorseRetire(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorseRetire", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseRetire>();
    }

    public static HorseMorpher LoadHorseMorpher(Transform parent)
    {
        var obj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Horse/HorseMorpher", true)) as GameObject;
        SetParent(obj, parent);
        return obj.GetComponent<HorseMorpher>();
    }

    /// <summary>
    /// Assigning transform.parent keeps the world position, so the local values are reset
    /// afterwards to put the instance at the parent's origin. A null parent leaves the instance at
    /// the scene root with its prefab placement.
    /// </summary>
    static void SetParent(GameObject obj, Transform parent)
    {
        if (parent != null)
        {
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// The coroutine runs on the instance's own ModelLoader, so destroying that object also ends
    /// the wait.
    /// </summary>
    static void PlayAnimation(GameObject obj, string animation)
    {
        var model = obj.GetComponent<ModelLoader>();
        model.StartCoroutine(_PlayAnimation(model, animation));
    }

    static IEnumerator _PlayAnimation(ModelLoader model, string animation)
    {
        if(model != null)
        {
            // Polls once per frame, with no limit, until Model is set.
            while (model.Model == null)
                yield return new WaitForEndOfFrame();
            model.Get<ModelHorse>().HorseAnimation.Play(animation);
        }
    }
}
