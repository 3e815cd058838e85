/*
 * Declares a Min inspector attribute holding a lower bound, and a serializable set of predication
 * settings with defaults and inspector limits.
 */
using System;
using UnityEngine;

namespace Smaa
{
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    [Serializable]
    public class PredicationPreset
    {
        [Min(0.0001f)]
        public float Threshold = 0.01f;

        [Range(1f, 5f)]
        public float Scale = 2f;

        [Range(0f, 1f)]
        public float Strength = 0.4f;
    }
}
