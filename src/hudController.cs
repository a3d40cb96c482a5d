/*
 * Drives the head-up display: a radar of nearby enemies, plus ammo, reload, weapon icon, health,
 * hint and result screen. All of it goes through static methods that forward to the single
 * instance stored in Awake. Enemies are added with radarRegister and removed with radarRemove.
 * Update places each enemy's dot relative to the player every frame and fades the hint after
 * closeHint. radarRotate turns the radar to the facing direction and points the movement arrow,
 * and reset clears the enemies, the arrow and the result screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class hudController : MonoBehaviour {
	/// <summary>
	/// Radar range in world units; enemies farther than this horizontally are hidden.
	/// </summary>
	private const float MAXDIS = 16f;

	private static hudController _instance;
	public UILabel ammoLabel;
	public GameObject[] weaponIcons;
	public UILabel hpLabel;
	public UITexture hpBar;

	public GameObject rotateCenter;
	public GameObject dot;
	public GameObject direction;

	public GameObject resultScreen;

	public GameObject reloadObj;

	public UILabel hintLabel;

	/// <summary>
	/// Maps each registered enemy transform to its radar dot; the key check in radarRegister
	/// prevents a second dot for the same enemy.
	/// </summary>
	private Dictionary<Transform, GameObject> enemies = new Dictionary<Transform, GameObject>();
	/// <summary>
	/// Scale from world offset to radar-local position; an enemy 10 units along x and 5 along z
	/// sits at about (28.1, 14.1).
	/// </summary>
	private float MUTIPLIER = 990f / 352;

	private Transform playerTrans;
	private Vector3 tempMoveD;

	private CardboardHead cbh;

	//for hintLabel
	private bool plusing = true;
	private bool hintOff = false;


	void Awake () {
		_instance = this;
		cbh = GetComponent<CardboardHead>();
	}

	// Use this for initialization
	void Start () {
		changeWeaponIcon(0);
	}
	
	// Update is called once per frame
	void Update () {
		if (playerTrans == null) {
			// The player is looked up lazily on the first frame, so the player must exist by then.
			playerTrans = GameMain.Instance.getPlayer().transform;
		}

		foreach(KeyValuePair<Transform, GameObject> pair in enemies) {
			Vector3 posDif = pair.Key.position - playerTrans.position;

			// Height is dropped, and the squared length is compared with the squared range to
			// avoid a square root; an offset of (12, 3, 12) gives 288, above 256, so that dot is
			// hidden.
			float dis = Vector3.SqrMagnitude(new Vector3(posDif.x, 0, posDif.z));

			if (dis > MAXDIS*MAXDIS) {
				pair.Value.SetActive(false);
			}
			else {
				pair.Value.SetActive(true);
				pair.Value.transform.localPosition = new Vector3(posDif.x * MUTIPLIER, posDif.z * MUTIPLIER);
			}

		}

		if (hintOff) {
			float nextA = hintLabel.color.a - Time.deltaTime;
			// Alpha drops by one per second; on reaching zero the fade stops, and alpha is left at
			// a small positive value instead of zero.
			if (nextA <= 0) {
				hintOff = false;
				nextA = 0.00392156863f;
			}
			hintLabel.color = new Color(1, 1, 1, nextA);
		}
	}

	public static void closeHint() {
		_instance.hintOff = true;
	}

	public static void showHint(string str) {
		_instance.hintLabel.text = str;
		_instance.hintLabel.color = Color.white;
	}

	public static void radarRotate(Vector3 faceDir, Vector3 moveDir) {
		_instance.rRotate(faceDir, moveDir);
	}

	private void rRotate(Vector3 faceDir, Vector3 moveDir) {
		// Vector3.Angle is unsigned (0 to 180), so the sign is taken from the x component; facing
		// along +x gives 90, and the sign is flipped when x is negative.
		float angle = Vector3.Angle(Vector3.forward, new Vector3(faceDir.x, 0, faceDir.z));
		
		if (faceDir.x < 0) {
			angle *= -1f;
		}

		rotateCenter.transform.localEulerAngles = new Vector3(0, 0, angle);
		
		// The movement arrow is recomputed only when the move direction changes; reset clears
		// tempMoveD and hides the arrow to match.
		if (tempMoveD != moveDir) {
			tempMoveD = moveDir;
		}
		else {
			return;
		}
		
		if (moveDir == Vector3.zero) {
			direction.SetActive(false);
		}
		else {
			direction.SetActive(true);
			angle = Vector3.Angle(Vector3.forward, new Vector3(moveDir.x, 0, moveDir.z));
			
			// The movement arrow uses the opposite sign rule and negates the angle when x is
			// positive.
			if (moveDir.x > 0) {
				angle *= -1f;
			}
			direction.transform.localEulerAngles = new Vector3(0, 0, angle);
		}
	}

	public static void radarRegister(Transform trans) {
		if (!_instance.enemies.ContainsKey(trans)) {
			// Each dot copies the template, is parented under the rotating center so it turns with
			// the radar, and is tinted red.
			GameObject newDot = Instantiate(_instance.dot, _instance.dot.transform.position, Quaternion.identity) as GameObject;
			newDot.transform.parent = _instance.rotateCenter.transform;
			newDot.transform.localRotation = Quaternion.identity;
			newDot.transform.localScale = Vector3.one;
			newDot.GetComponent<UITexture>().color = Color.red;
			_instance.enemies.Add(trans, newDot);
		}
	}

	public static void radarRemove(Transform trans) {
		if (_instance.enemies.ContainsKey(trans)) {
			Destroy(_instance.enemies[trans]);
			_instance.enemies.Remove(trans);
		}
	}

	public static void updateAmmo(string ammoStr) {
		// New ammo text ends any reload indicator shown by reload.
		if (_instance.reloadObj.activeSelf) {
			_instance.reloadObj.SetActive(false);
		}
		_instance.ammoLabel.text = ammoStr;
	}

	public static void reload() {
		_instance.ammoLabel.text = string.Empty;
		_instance.reloadObj.SetActive(true);
	}

	public static void changeWeaponIcon(int idx) {
		int icIdx = 0;
		// Weapon ids map onto three icons; any id not listed, such as 4, keeps icon 0.
		switch (idx) {
			case 0:
			case 1:
			case 2:
				icIdx = 0;
				break;
			case 3:
			case 5:
			case 6:
				icIdx = 1;
				break;
			case 7:
			case 8:
				icIdx = 2;
				break;
		}

		for (int i = 0; i < _instance.weaponIcons.Length; i++) {
			_instance.weaponIcons[i].SetActive(i == icIdx);
		}
	}

	public static void updateHPBar(float ratio) {
		_instance.hpBar.fillAmount = ratio;
	}

	public static void setHP(float hp) {
		_instance.hpLabel.text = ((int)hp).ToString();
	}

	public static void setAccuracy(float acc) {
		CrossHairController.setAccuracy(acc);
	}

	public static void changeCursorMode(cursorMode mode) {
		CrossHairController.changeMode(mode);
		// Returning to normal cursor mode also starts the hint fade.
		if (mode == cursorMode.normal) {
			closeHint();
		}
	}

	public static void setCursorPercent(float percent) {
		CrossHairController.setCursorPercent(percent);
	}

	public static cursorMode getCursorMode() {
		return CrossHairController.getMode();
	}

	public static void showResult() {
		_instance.resultScreen.SetActive(true);
	}

	public static bool isResult() {
		return _instance.resultScreen.activeInHierarchy;
	}

	public static CardboardHead hudHead() {
		return _instance.cbh;
	}

	public static void reset() {
		foreach(KeyValuePair<Transform, GameObject> pair in _instance.enemies) {
			Destroy(pair.Value);
		}
		_instance.enemies.Clear();
		_instance.tempMoveD = Vector3.zero;
		_instance.direction.SetActive(false);
		_instance.resultScreen.SetActive(false);
	}
}
