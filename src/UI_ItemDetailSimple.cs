/*
 * A minimal item slot that shows an equipment icon and toggles the role view's equipment
 * comparison on and off.
 */
using UnityEngine;

public class UI_ItemDetailSimple : MonoBehaviour {
	public UISprite icon;
	
	public Item itemInfo;
	private bool isSelected;
	
	void Start() {
	}
	
	public void UpdateInfo(Item item) {
		itemInfo = item;
		Equipment eqInfo = itemInfo as Equipment;
		if (eqInfo != null) {
			icon.spriteName = eqInfo.EquipCfg.iconName;
		}
	}
	
	public void Selected() {
	}
	
	//toggle current selected item
	public void Toggle() {
		if (isSelected) {
			TurnOff();
		} else {
			TurnOn();
		}
	}
	
	public void TurnOn() {
		isSelected = true;
		// Casts itemInfo directly to Equipment for the comparison.
		UI_RoleView.Instance.CompareEquipment((Equipment)itemInfo);
	}
	
	public void TurnOff() {
		isSelected = false;
		UI_RoleView.Instance.DisableCompare();
	}
}
