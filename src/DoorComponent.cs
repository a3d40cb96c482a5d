/*
 * Puts the given material on this object's Renderer when setMaterial is called.
 */
using UnityEngine;

public class DoorComponent : MonoBehaviour {

	public void setMaterial (Material material) {
		GetComponent<Renderer>().material = material;
	}
}
