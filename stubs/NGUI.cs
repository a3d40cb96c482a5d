// Replacement for the NGUI widgets and EventDelegate that the scripts use. NGUI's input events
// (OnPress, OnDrag) reach the scripts as messages that the host sends.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int fontSize = 16;
}

public class UITexture : MonoBehaviour
{
	public Color color = Color.white;
	public float fillAmount = 1;
}

public class UISprite : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.callback();
	}
}
