using UnityEngine;

public class EventBlock : MBehaviour {

	void Awake () {
		// Registers in Awake, as WayPoint does, so the room has its blocks before any Start runs.
		GetComponentInParent<MapComponent>().eventBlockRegister(this);
	}
}
