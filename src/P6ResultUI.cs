/*
 * Shows the round's outcome and kill count, and on a click uploads three stats to the game server
 * before restarting play. OnPress sets saving, which makes Update accumulate timeUsed and lets
 * saveComplete count replies. backToTitle waits for three replies or the timeout, then clears that
 * shared state and resets the game.
 */
using UnityEngine;
using System.Collections;

public class P6ResultUI : MonoBehaviour {
	const float TIMEUP = 30f;
	
	public UILabel winLabel;
	public UILabel zombieNums;
	public selectableItem item;
	
	bool saving = false;
	int saveCompNum = 0;
	float timeUsed;
	
	void OnEnable()
	{
		hudController.changeCursorMode(cursorMode.Selection);
		if(GameMain.Instance.isWin)
			winLabel.text = "WIN";
		else
			winLabel.text = "LOSE";
		zombieNums.text = GameMain.Instance.zombieKilled.ToString();
	}
	void OnPress(bool pressed)
	{
		// Acts only on release, and saving blocks repeat clicks until backToTitle finishes.
		if(pressed)
			return;
		if(saving)
			return;
		saving = true;
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "roomPassed", GameMain.Instance.roomPassed), new ZallaDexLogin.ZallaDexProfileCallback(saveComplete));
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "zombieKilled", GameMain.Instance.zombieKilled), new ZallaDexLogin.ZallaDexProfileCallback(saveComplete));
		// Coin earned is 100 per kill, so 7 kills send 700; backToTitle credits the same amount
		// locally.
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "coin", GameMain.Instance.zombieKilled * 100), new ZallaDexLogin.ZallaDexProfileCallback(saveComplete));
		StartCoroutine(backToTitle());
	}
	
	void saveComplete(string error, string message)
	{
		// Replies that come after the timeout are not counted toward the next results screen.
		if(saving)
			saveCompNum++;
	}
	
	IEnumerator backToTitle()
	{
		// Checked once per frame; timeUsed grows only in Update while saving is set, so the wait
		// ends after 30 seconds at most.
		while(saveCompNum < 3 && timeUsed < TIMEUP)
			yield return null;
		P6Save.earnCurrency(InGameCurrency.coin, GameMain.Instance.zombieKilled * 100);
		saveCompNum = 0;
		timeUsed = 0;
		saving = false;
		hudController.changeCursorMode(cursorMode.CrossHair);
		GameMain.Instance.reset();
	}
	
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(saving)
		{
			timeUsed += Time.deltaTime;
		}
	}
}
