// Replaces Xffect (Xft.XffectComponent): an effect component whose resets restart nothing, since no particles are drawn.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        public int ResetCount { get; private set; }

        public void Reset()
        {
            ResetCount++;
        }

        public void ResetEditScene()
        {
            ResetCount++;
        }
    }
}
