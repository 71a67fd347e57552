/*
 * Drives the top bar of the menu: it shows the gold count and switches between the shop, the bag
 * with role, the level and the recruit panels. Each public Show method hands its Start counterpart
 * to UIPassing. That counterpart opens panels through UIManager and calls ToggleButton, which
 * activates the matching button set and closes whatever lastIndex had opened. HandlerEvents
 * receives the gold and gift-purchase events once Start registers it.
 */
using UnityEngine;

public class UI_CommonTop : MonoBehaviour
{
		/// <summary>
		/// Set in Start, so it is null until this object has started.
		/// </summary>
		public static UI_CommonTop Inst;
		/// <summary>
		/// Panel group last opened: 0 shop, 1 bag and role, 2 level, 3 recruit. It starts at 0, so
		/// the first ToggleButton(2) from OnEnable hides the shop.
		/// </summary>
		int lastIndex;
		public GameObject[] BtnSets = new GameObject[3];
		public UILabel gold;
		public TweenScale tweenScale;
		public GameObject tips4Buy;
	
		void Start ()
		{
				Inst = this;
				CEventSystem.Instance.RegisterEventHandle (GAME_EVENT_ID.GE_UPDATE_GOLD, HandlerEvents);
				CEventSystem.Instance.RegisterEventHandle (GAME_EVENT_ID.GE_BUY_NEWGIFT, HandlerEvents);
				UpdateUI ();
		}

	
		void Update ()
		{		
				UpdateTips4Buy ();
		}
	
		void OnEnable ()
		{
				UpdateUI ();
				// Enabling the bar returns it to the level tab.
				ToggleButton (2);
				UIManager.ShowMap ();
				
				if (!UIManager.LastGameEnd && Utility.IsFinishGuide (GuideType.SetStoneSelectItem) && Utility.IsFinishGuide (GuideType.RecruitHero))
					Utility.NeedGuide (GuideType.ShopChangeTab);
		}
	
		void OnDisable ()
		{
				UIManager.HideMap ();
		}	
	
		public void HandlerEvents (GAME_EVENT_ID gameEventId, System.Collections.Generic.List<string> vParam)
		{
				switch (gameEventId) {
				case GAME_EVENT_ID.GE_UPDATE_GOLD:
						UpdateUI ();
						break;
				case GAME_EVENT_ID.GE_BUY_NEWGIFT:
						BuyNewGift ();
						break;
				default:
						break;
				}
		}
		
		void UpdateUI ()
		{
				UpdateGold ();
		}
		
		void BuyNewGift ()
		{
				// Once the new-player gift is bought, its shop item is found by name and
				// destroyed, and the shop grid is re-sorted to close the gap.
				if (GameInfoManager.Instance.Infos.buyNewGift) {
						GameObject go = GameObject.Find ("0.ItemNewPlayerGift");
						if (go != null)
								Destroy (go);
				
						UI_Shop.Instance.itemParent.sorted = true;
						UI_Shop.Instance.itemParent.Reposition ();
				}
		}
	
		void ToggleButton (int index)
		{
				for (int i = 0; i<BtnSets.Length; i++) {
						// Only the set at index stays active; an index at or past BtnSets.Length,
						// such as 3 with three sets, leaves every set hidden.
						BtnSets [i].SetActive (i == index);
				}
		
				if (lastIndex != index) {
						HideLastIndex ();
						lastIndex = index;
				}
		}
		
		void HideLastIndex ()
		{
				switch (lastIndex) {
				case 0:
						UIManager.HideShop ();
						break;
				case 1:
						UIManager.HideBag ();
						UIManager.HideRole ();
						break;
				case 2:
						UIManager.HideLevel ();
						break;
				case 3:
						// StartShowEmploy hides the map, so leaving the recruit tab shows it
						// again.
						UIManager.ShowMap ();
						UIManager.HideEmploy ();
						break;
				default:
			
						break;
				}
		}
	
		public void ShowShop ()
		{
				UIPassing.Inst.Show (StartShowShop);
				Utility.FinishGuide (GuideType.ShopChangeTab);
		}
		
		void StartShowShop ()
		{
				UIManager.ShowShop ();
				// Raising this right after the shop opens routes through HandlerEvents to
				// BuyNewGift, which drops a gift item that is already bought.
				CEventSystem.Instance.PushEvent (GAME_EVENT_ID.GE_BUY_NEWGIFT);
				ToggleButton (0);
		}
	
		public void ShowBag ()
		{
				UIPassing.Inst.Show (StartShowBag);
		}
		
		void StartShowBag ()
		{
				UIManager.ShowBag ();
				UIManager.ShowRole ();
				ToggleButton (1);
		}

	
		public void ShowLevel ()
		{
				UIPassing.Inst.Show (StartShowLevel);
		}
		
		void StartShowLevel ()
		{
				UIManager.ShowLevel ();
				ToggleButton (2);
		}
	
		public void ReturnMain ()
		{
				UIPassing.Inst.Show (StartReturnMain);
		}
		
		void StartReturnMain ()
		{
				UIManager.HideBag ();
				UIManager.HideShop ();
				UIManager.HideLevel ();
				UIManager.HideRole ();
				UIManager.HideEmploy ();
				UIManager.HideTop ();
				// Progress is saved before the login screen is shown.
				GameInfoManager.Instance.SaveGameInfo ();
				UIManager.ShowLoginUI ();
		}
	
		public void ShowEmploy ()
		{
				Utility.FinishGuide (GuideType.RecruitHero);
				UIPassing.Inst.Show (StartShowEmploy);
		}

		PlayerType nextHero = PlayerType.NONE;

		internal void ShowEmploy (PlayerType playerType)
		{
				// Stored for StartShowEmploy, which passes it to UI_Employ and resets it to NONE,
				// so a later plain ShowEmploy selects no hero.
				nextHero = playerType;
				ShowEmploy ();
		}

		void StartShowEmploy ()
		{
				UIManager.HideMap ();
				UIManager.ShowEmploy ();
				UI_Employ.Inst.SetHero (nextHero);
				nextHero = PlayerType.NONE;
				ToggleButton (3);
		}

		public void UpdateGold ()
		{
				string goldTxt = GameInfoManager.Instance.Infos.Gold.ToString ();
				// Unchanged text returns early, so the scale pulse plays only when the amount
				// changes.
				if (gold.text == goldTxt)
						return;
				
				gold.text = goldTxt;
				tweenScale.enabled = true;
				tweenScale.Reset ();
		}
		
		float lastTipTime = 0f;
		void UpdateTips4Buy ()
		{
				if (GameInfoManager.Instance.Infos.AllHeroUnlock ()) {
						tips4Buy.SetActive (false);
				} else if (Time.time - lastTipTime > 300f) {
						tips4Buy.SetActive (true);
						lastTipTime = Time.time;
				}
		}
		
		void HideTips4Buy ()
		{
				tips4Buy.SetActive (false);
		}
}
