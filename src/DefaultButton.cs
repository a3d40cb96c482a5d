/*
 * On every enable, sends OnPress true then false to its own object, imitating one full click.
 */
using UnityEngine;

public class DefaultButton : MBehaviour {

	void OnEnable() {
		gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}
