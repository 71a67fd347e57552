/*
 * Each frame the card pulses its selection sprite, refreshes the lock timer, and shows its
 * children only while its world y is near 10000. It detects an unlock by comparing the item's live
 * lock flag with the snapshot taken in UpdateInfo(Item), then celebrates once and asks the bag to
 * refresh. Unlocking runs AskUnlock, then AskUnlockConfirm after the message box. Selection goes
 * through UI_Bag, which calls Toggle, TurnOn or TurnOff.
 */
using UnityEngine;
using System;

//装备节点
/// <summary>
/// Item card in the bag: shows details, a pulsing highlight when selected, and a lock timer
/// with paid unlock.
/// </summary>
public class UI_ItemDetail : MonoBehaviour {
	//所有子节点
	public GameObject ChildRoot;
	
	public UILabel name;
	public UISprite icon;
	public UILabel gold;
	public UILabel quality;
	public UILabel score;
	public UILabel stones;
	
	public Item itemInfo;
	public UISprite spriteSelected;
	private bool isSelected;
	private float spriteAlpha;
	
	public GameObject LockNode;
	public UILabel LockTime;
	
	/// <summary>
	/// Alpha change per second for the selection pulse. The sign flips at the 0 and 1 bounds.
	/// </summary>
	private float alphaDelta = 2;
	
	/// <summary>
	/// Lock state at the last UpdateInfo(Item) or celebration. A true value with an unlocked item
	/// triggers the unlock effect.
	/// </summary>
	public bool isLocked;
	
	void Update() {
		UpdateSelectedEffect();
		UpdateLockEffect();
		UpdateChildEnable();
	}
	
	void UpdateChildEnable() {
		
		float currentY = transform.position.y;
		
		// Both bounds are exclusive, so the children are active only when y lies strictly between
		// 9998 and 10002.
		if (currentY > 9998 && currentY < 10002) {
			ChildRoot.SetActive(true);
		} else {
			ChildRoot.SetActive(false);
		}
		
	} 
	
	/// <summary>
	/// The snapshot is taken from the new item, so a fresh card never fires the unlock effect for
	/// an item that is already unlocked.
	/// </summary>
	public void UpdateInfo(Item item) {
		itemInfo = item;
		UpdateInfo();
		isLocked = item.IsLocked;
	}
	
	public void UpdateInfo() {
		if (itemInfo == null) {
			return;
		}
		name.text = itemInfo.ColorName();
		gold.text = itemInfo.Gold.ToString();
		Equipment eqInfo = itemInfo as Equipment;
		if (eqInfo != null) {
			icon.spriteName = eqInfo.EquipCfg.iconName;
			stones.text = eqInfo.GetAddStoneCount() + "/" + eqInfo.Stones.Length.ToString();
			score.text = eqInfo.Score.ToString();
			quality.text = eqInfo.GetQualityName();
		}
	}
	
	private void UpdateSelectedEffect() {
		if (IsSelected()) {
			// The bounds are checked before stepping, so alpha briefly overshoots past 0 or 1
			// before reversing. At 2 per second, one full up-and-down cycle takes about a second.
			if (spriteAlpha > 1) {
				alphaDelta = -2;
			} else if (spriteAlpha < 0) {
				alphaDelta = 2;
			}
			spriteAlpha += alphaDelta * Time.deltaTime;
			spriteSelected.alpha = spriteAlpha;
		}
	}
	private void InitAlpha() {
		spriteAlpha = 0;
		alphaDelta = 2;
	}
	
	public bool IsSelected() {
		return isSelected;
	}
	
	public void Selected() {
		UI_Bag.Instance.ToggleSelectedItem(this);
		Utility.FinishGuide(GuideType.RubbishSelectItem);
	}
	
	//toggle current selected item
	public void Toggle() {
		if (isSelected) {
			TurnOff();
		} else {
			TurnOn();
		}
	}
	
	/// <summary>
	/// Alpha restarts at 0 and rises. itemInfo is cast directly to Equipment for the comparison
	/// view.
	/// </summary>
	public void TurnOn() {
		isSelected = true;
		spriteSelected.gameObject.SetActive(true);
		InitAlpha();
		UI_RoleView.Instance.CompareEquipment((Equipment)itemInfo);
		UI_Bag.Instance.EnableItemBtns();
	}
	
	public void TurnOff() {
		isSelected = false;
		spriteSelected.gameObject.SetActive(false);
		UI_Bag.Instance.ClearLastItem();
		UI_RoleView.Instance.DisableCompare();
	}
	
	//============ 物品锁住效果
	private void UpdateLockEffect() {
		// Returns early with no item, or whenever SkipTick returns true.
		if (itemInfo == null || Utility.SkipTick()) {
			return;
		}
		LockNode.SetActive(itemInfo.IsLocked);
		if (LockNode.activeSelf) {
			LockTime.text = itemInfo.GetLockLeftTime();
		} else if (isLocked) {
			UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_044"), itemInfo.ColorName()));
			GameObject effectShow = GameGoManager.Instance.GetParticleByName("UI/CombinedStoneSuccess");
			Utility.ChangeRQFront(effectShow);
			effectShow.transform.parent = transform;
			effectShow.transform.localPosition = Vector3.zero;
			isLocked = false;
			CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_UPDATE_BAG);
		}
	}
	
	public void AskUnlock() {
		int needGold = GetUnlockGold(itemInfo);
		// A gold total exactly equal to the cost is enough.
		if (needGold <= GameInfoManager.Instance.Infos.Gold) {
			UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), string.Format(Utility.I18NText("Msg_045"), itemInfo.ColorName(),  needGold), this.gameObject, "AskUnlockConfirm");
		} else {
			UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_046"), GameInfoManager.Instance.Infos.Gold, needGold));
		}
	}
	
	/// <summary>
	/// The cost is recomputed at confirm time, and the item unlocks only if ReduceGold succeeds.
	/// The visual unlock follows on a later UpdateLockEffect tick.
	/// </summary>
	public void AskUnlockConfirm() {
		int needGold = GetUnlockGold(itemInfo);
		if (GameInfoManager.Instance.ReduceGold(needGold)) {
			Umeng.Analytics.Event("unlock", ((Equipment)itemInfo).Quality.ToString());
			itemInfo.IsLocked = false;
		}
	}
	
	/// <summary>
	/// Items that are not Equipment cost 0. Otherwise the quality picks a text key, and that key's
	/// localized value is parsed as the gold amount.
	/// </summary>
	int GetUnlockGold(Item item) {
		Equipment eqInfo = item as Equipment;
		if (eqInfo == null) {
			return 0;
		}
		string goldKey = string.Empty;
		switch (eqInfo.Quality) {
			case EquipQuality.White: {
				goldKey = "Gold_UnlockWhite";
				break;
			}
			case EquipQuality.Blue: {
				goldKey = "Gold_UnlockGreen";
				break;
			}
			case EquipQuality.Yellow: {
				goldKey = "Gold_UnlockYellow";
				break;
			}
			case EquipQuality.DarkGold: {
				goldKey = "Gold_UnlockDarkGold";
				break;
			}
			case EquipQuality.Purple: {
				goldKey = "Gold_UnlockPurple";
				break;
			}
			default: {
				break;
			}
		}
		return Convert.ToInt32(Utility.I18NText(goldKey));
	}
}
