/*
 * Shop entry that, on release, becomes the one selected item held in a shared static field and
 * passes its object name, parsed as an int, and its cost to the parent mall. Each frame it dims
 * itself unless nothing or itself is selected.
 */
using UnityEngine;

public class P6ShopItem : MonoBehaviour {
	public static P6ShopItem selectedItem;
	
	public int cost;
	public InGameCurrency type;
	
	private UITexture texture;
	private P6Mall mall;
	
	void OnPress(bool pressed)
	{
		if(pressed)
			return;
		selectedItem = this;
		if(mall == null)
			return;
		mall.selectGun(int.Parse(gameObject.name), new ItemCost(type,cost));
	}
	
	// Use this for initialization
	void Start () {
		texture = GetComponent<UITexture>();
		mall = GetComponentInParent<P6Mall>();
	}
	
	// Update is called once per frame
	void Update () {
		if(texture == null)
			return;
		if(selectedItem == null || selectedItem == this)
			texture.color = Color.white;
		else
			texture.color = new Color(0.2f,0.2f,0.2f);
	}
}
