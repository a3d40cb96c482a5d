using UnityEngine;

/// <summary>
/// The gun shop: keeps the gun chosen by a P6ShopItem and its cost.
/// </summary>
public class P6Mall : MonoBehaviour {
	public int selectedGun = -1;
	public ItemCost selectedCost;

	public void selectGun (int gunIndex, ItemCost cost) {
		selectedGun = gunIndex;
		selectedCost = cost;
	}
}
