/*
 * Makes an object respond to gaze in VR. gazed marks the object as looked at; LateUpdate then
 * either advances a dwell timer toward timeNeed or, when the gaze has lapsed, resets the timer and
 * scale. Weapon and exit items act when the timer fills, while UI and input items act in Update on
 * release of Fire1 while gazed. LateUpdate clears isGazing every frame, so gazed must set it again
 * within each frame to keep counting.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class selectableItem : MonoBehaviour {
    public SelectType itemType;
	public UILabel effectLabel;
	public int gunID;
	public bool isKeyboard;
	
	public float timeNeed = 2f;
	private float timeGazed;

	private bool isGazing;
	private bool unlocked;
	private bool isPressed;

	public bool isSelected;

	private Material mat;
	private Color tempColor;

	private VRInput inputControl;

	// Use this for initialization
	void Start () {
        if (itemType == SelectType.Weapon)
        {
            // A weapon is unlocked when bit gunID of the saved mask is set; gunID 3 tests the
            // value 8.
            unlocked = (P6Save.instance.gunUnlock & (1 <<  gunID)) > 0;
        }
        else
        {
            unlocked = true;
        }
		inputControl = GetComponentInParent<VRInput>();

		if (effectLabel == null) {    
			effectLabel = GetComponent<UILabel>();
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (itemType == SelectType.UI && isGazing && Input.GetButtonUp("Fire1"))
		{
			gameObject.BroadcastMessage("OnPress",false,SendMessageOptions.DontRequireReceiver);
			UIButton btn = GetComponent<UIButton>();
			if (btn != null)
			{
				EventDelegate.Execute(btn.onClick);
			}
		}

        if (itemType == SelectType.Input && isGazing && Input.GetButtonUp("Fire1"))
		{
			if (isKeyboard)
			{
                if (effectLabel != null)
                {

                    // Single-character key labels are typed; any longer label acts as backspace.
                    if (effectLabel.text.Length == 1)
                    {
                        inputControl.type(effectLabel.text);
                    }
                    else
                    {
                        inputControl.backSpace();
                    }
                }
			}
			else
			{
				isSelected = true;
                if (effectLabel != null)
                {
                    inputControl.setInput(effectLabel);
                }
			}
		}
	}

	void LateUpdate() {
		if (isGazing) {
			isGazing = false;
			if (itemType == SelectType.UI) {
				return;
			}
			timeGazed += Time.deltaTime;

			// The cursor fills with the ratio; with timeNeed 2, one second of gaze shows 0.5.
			hudController.setCursorPercent(timeGazed / timeNeed);

			if (timeGazed >= timeNeed) {
				// The timer is clamped so the ratio never exceeds 1.
				timeGazed = timeNeed;
                if (itemType == SelectType.Exit)
                {
					GameMain.Instance.SelectDone();
                }
                else if (itemType == SelectType.Weapon)
                {
                    GameMain.Instance.ChangeWeapon(gunID);
                }
				hudController.setCursorPercent(0f);
			}
		}
		else {
			timeGazed = 0;
            if ((itemType != SelectType.Exit) && !isSelected)
            {
                // Unselected non-exit items drop back to normal size, and selected ones keep a 1.2
                // enlargement.
                transform.localScale = Vector3.one;
            }
            else if (isSelected)
            {
                transform.localScale = Vector3.one * 1.2f;
            }
		}
	}

	public void gazed(int currentIdx) {
        // Gazing at the currently equipped weapon is ignored; gunID 0 is never filtered here.
        if (gunID > 0 && currentIdx == gunID && itemType != SelectType.UI && itemType != SelectType.Input)
        {
			return;
		}

		// Locked items ignore gaze entirely.
		if (unlocked) {
			isGazing = true;
			if (itemType != SelectType.Exit) {
				transform.localScale = Vector3.one * 1.35f;
			}
		}
	}
}
