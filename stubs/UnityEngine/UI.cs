// Stand-in for the Unity engine: UnityEngine.UI (src imports the namespace but uses none of its types)
namespace UnityEngine.UI
{
    static class Namespace
    {
    }
}
