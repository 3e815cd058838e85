// Replaces Unity's standard image effects (GlobalFog, SepiaToneEffect, Blur): components that keep their enabled state; nothing is drawn.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
}

public class SepiaToneEffect : MonoBehaviour
{
}

public class Blur : MonoBehaviour
{
}
