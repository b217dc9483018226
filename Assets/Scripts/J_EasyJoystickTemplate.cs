/*
 * An empty component that adds no fields or behaviour when attached.
 */
using UnityEngine;

[System.Serializable]
public class J_EasyJoystickTemplate : MonoBehaviour {
}
