using UnityEngine;

/// <summary>
/// Base of the project's own scripts.
/// </summary>
public class MBehaviour : MonoBehaviour {
}
