using UnityEngine;

public class WayPoint : MBehaviour {
	
	BoxCollider col;
	
	// Use this for initialization
	void Awake () {
		// Registers with the parent MapComponent in Awake so the map has its waypoints before any
		// Start runs.
		GetComponentInParent<MapComponent>().waypointRegister(transform);
		col = GetComponent<BoxCollider>();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
