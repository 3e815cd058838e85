/*
 * Empty singleton; Instance finds or creates the component through SingletonMonoBehaviour.
 */
using UnityEngine;

public class StorekitEventListener : SingletonMonoBehaviour<StorekitEventListener>
{
}
