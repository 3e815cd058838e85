// Button targets and prefab contents of the mating screen: the screen sits under the UI root (whose camera its swipes use).
using UnityEngine;

public static partial class SceneWiring
{
    static void WireMating()
    {
        Engine.ComponentAdded -= FillMatingPrefab;
        Engine.ComponentAdded += FillMatingPrefab;
    }

    static void FillMatingPrefab(Component c)
    {
        if (c is MatingManagar_New && c.transform.parent == null)
        {
            c.transform.SetParent(UIRoot.Instance.transform, false);
        }
    }
}
