using UnityEngine;

public enum cursorMode { normal, Selection, CrossHair }

/// <summary>
/// The gaze cursor: one object per cursorMode, in its order, and the gaze progress fill.
/// </summary>
public class CrossHairController : MonoBehaviour {
	private static CrossHairController _instance;
	public GameObject[] cursors;
	public UITexture progress;
	private cursorMode mode;

	void Awake () {
		_instance = this;
	}

	public static void setAccuracy (float acc) {
		// The less accurate the gun, the wider the cross hair.
		_instance.cursors[(int)cursorMode.CrossHair].transform.localScale = Vector3.one * (2f - acc);
	}

	public static void changeMode (cursorMode m) {
		_instance.mode = m;
		for (int i = 0; i < _instance.cursors.Length; i++)
			_instance.cursors[i].SetActive(i == (int)m);
	}

	public static void setCursorPercent (float percent) {
		_instance.progress.fillAmount = percent;
	}

	public static cursorMode getMode () {
		return _instance.mode;
	}
}
