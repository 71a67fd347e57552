/*
 * Runs the hero recruitment scene. SetHero or a Show*Desc call records the chosen hero, and
 * ToggleUIRoleTips opens or closes the info panel, drives the main camera's Animator, fades the
 * role labels and places a selection particle on the hero. BuyHero pushes a purchase request
 * event. The GE_BUY_RESPONSE handler registered in Awake passes the item id to BuyHeroSuccess,
 * which unlocks the hero, refreshes the buy button and saves. A separate chain slides desc1 to
 * desc4 in and out, and each TweenDesc callback starts the next label's tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Employ : MonoBehaviour
{
		public static UI_Employ Inst;
		/// <summary>
		/// The hero selected before the latest Show*Desc call; ToggleUIRoleTips compares it with
		/// pType to tell a new hero from a second click on the same one.
		/// </summary>
		PlayerType lastPType = PlayerType.NONE;
		/// <summary>
		/// The hero now shown, or NONE once the panel is closed.
		/// </summary>
		PlayerType pType = PlayerType.NONE;
		Animator camAnim;
		public GameObject btnBuy;
		LightOrDarkRole[] allPlayersLight;
		/// <summary>
		/// When set, the next ShowSelectLight replaces the selection particle with a fresh one and
		/// then clears the flag.
		/// </summary>
		[HideInInspector]
		public
		bool firstClick = false;
		public UILabel desc1;
		public UILabel desc2;
		public UISprite skillIcon1;
		public UILabel desc3;
		public UISprite skillIcon2;
		public UILabel desc4;
		public UISprite skillIcon3;
		public UISprite headIcon;
		Player currPlayer;
		public GameObject UIRoleTips;
		public List<TweenAlpha> tweenLabels;
		public UILabel txtBuyTip;
	
		void Awake ()
		{
				Inst = this;
				CEventSystem.Instance.RegisterEventHandle (GAME_EVENT_ID.GE_BUY_RESPONSE, HandlerEvents);
		}
		
		void OnEnable ()
		{
				// The camera Animator and role lights are looked up on each enable; the lights are
				// the LightOrDarkRole components under the main camera's parent.
				camAnim = Camera.main.GetComponent<Animator> ();

				allPlayersLight = Camera.main.transform.parent.GetComponentsInChildren<LightOrDarkRole> ();
				UpdateRoleLight ();

				// With no hero chosen, opens the first locked hero in the order summoner, wizard,
				// boxer; if all three are unlocked, nothing opens.
				if (pType == PlayerType.NONE) {
						if (!GameInfoManager.Instance.Infos.HearoEnableSummoner)
								SetHero (PlayerType.SUMMONER);
						else if (!GameInfoManager.Instance.Infos.HearoEnableWizard)
								SetHero (PlayerType.WIZARD);
						else if (!GameInfoManager.Instance.Infos.HearoEnableBoxer)
								SetHero (PlayerType.BOXER);
				}
		}

		public void SetHero (PlayerType pType)
		{
				// The hero already shown stays shown; Show*Desc would toggle its panel closed.
				if (pType == this.pType && UIRoleTips.activeSelf)
						return;
				lastPType = PlayerType.NONE;
				string goPath = string.Empty;
				// There is no default, so NONE leaves the panel as it is; each path names a scene
				// object that must exist and carry a Player component.
				switch (pType) {
				case PlayerType.WARRIOR:
						goPath = "Scene/JueSe/Warrior_4";
						ShowWarriorDesc (GetPlayerByGoPath (goPath));
						break;
				case PlayerType.WIZARD:
						goPath = "Scene/JueSe/Wizard_5";
						ShowWizardDesc (GetPlayerByGoPath (goPath));
						break;
				case PlayerType.SUMMONER:
						goPath = "Scene/JueSe/Summoner_2";
						ShowSummonerDesc (GetPlayerByGoPath (goPath));
						break;
				case PlayerType.BOXER:
						goPath = "Scene/JueSe/Boxer_3";
						ShowBoxerDesc (GetPlayerByGoPath (goPath));
						break;
				}
		}
		
		Player GetPlayerByGoPath (string path)
		{
				GameObject go = GameObject.Find (path);
				return go.transform.GetComponent<Player> ();
		}

		void UpdateLock ()
		{
				bool isUnlocked = PlayerManager.Instance.CheckEnableRoleType ((int)pType);
				// The buy button appears only while the panel is open and the hero is locked.
				if (UIRoleTips.activeSelf)
						btnBuy.SetActive (!isUnlocked);
				else
						btnBuy.SetActive (false);
				// SelectType is static, so it is set before ReFresh runs on each role light.
				LightOrDarkRole.SelectType = pType;
				UpdateRoleLight ();
		}

		void UpdateRoleLight ()
		{
				// OnEnable normally fills the array; this lookup covers calls made before it.
				if (allPlayersLight == null)
						allPlayersLight = Camera.main.transform.parent.GetComponentsInChildren<LightOrDarkRole> ();

				foreach (var roleLight in allPlayersLight) {
						if (roleLight != null)
								roleLight.ReFresh ();
				}
		}

		public void BuyHero ()
		{
				Utility.FinishGuide (GuideType.RecruitSure);
				// Only the three buyable heroes push a request, and WARRIOR or NONE push nothing;
				// each string is the item id that BuyHeroSuccess later matches.
				switch (pType) {
				case PlayerType.WIZARD:
						CEventSystem.Instance.PushEvent (GAME_EVENT_ID.GE_BUY_ASK,
								                                   "cn.pritavio.thesaints2.managed_shop_hero_wizard");
						break;
				case PlayerType.SUMMONER:
						CEventSystem.Instance.PushEvent (GAME_EVENT_ID.GE_BUY_ASK,
								                                   "cn.pritavio.thesaints2.managed_shop_hero_summoner");
						break;
				case PlayerType.BOXER:
						CEventSystem.Instance.PushEvent (GAME_EVENT_ID.GE_BUY_ASK,
								                                   "cn.pritavio.thesaints2.managed_shop_hero_boxer");
						break;
				}
		}
		
		public void HandlerEvents (GAME_EVENT_ID gameEventId, List<string> vParam)
		{
				if (gameEventId == GAME_EVENT_ID.GE_BUY_RESPONSE)
						BuyHeroSuccess (vParam [0]);
		}
		
		void BuyHeroSuccess (string itemCode)
		{
				// An id matching no case unlocks nothing, but the button is still refreshed and
				// the game still saved.
				switch (itemCode) {
				case "cn.pritavio.thesaints2.managed_shop_hero_boxer":
						GameInfoManager.Instance.Infos.HearoEnableBoxer = true;
						break;
				case "cn.pritavio.thesaints2.managed_shop_hero_wizard":
						GameInfoManager.Instance.Infos.HearoEnableWizard = true;
						break;
				case "cn.pritavio.thesaints2.managed_shop_hero_summoner":
						GameInfoManager.Instance.Infos.HearoEnableSummoner = true;
						break;
				}

				UpdateLock ();
				GameInfoManager.Instance.SaveGameInfo ();
		}

		public void RestorePurchase ()
		{
				Soomla.StoreController.RestoreTransactions ();
		}
	
		public void ShowWarriorDesc (Player p)
		{
				// Each Show*Desc call keeps the previous hero in lastPType before switching, which
				// ToggleUIRoleTips needs to decide whether to open or close.
				lastPType = pType;
				pType = PlayerType.WARRIOR;
				currPlayer = p;
				ToggleUIRoleTips ();
		}
	
		internal void ShowBoxerDesc (Player p)
		{
				lastPType = pType;
				pType = PlayerType.BOXER;
				currPlayer = p;
				ToggleUIRoleTips ();
		}
	
		internal void ShowWizardDesc (Player p)
		{
				lastPType = pType;
				pType = PlayerType.WIZARD;
				currPlayer = p;
				ToggleUIRoleTips ();
		}

		internal void ShowSummonerDesc (Player p)
		{
				lastPType = pType;
				pType = PlayerType.SUMMONER;
				currPlayer = p;
				ToggleUIRoleTips ();
		}
	
		void ToggleUIRoleTips ()
		{
				// The text is filled first, so the panel opens already showing this hero.
				ChangeDesc ();
				// Opens when the panel is hidden or a different hero was picked; a second pick of
				// the same hero closes it. Closing calls ToggleCamera while pType still names the
				// hero, because the animation name is taken from pType, and only after that resets
				// pType to NONE.
				if (!UIRoleTips.activeSelf || (lastPType != pType)) {
						UIRoleTips.SetActive (true);
						currPlayer.MyAnimator.CrossFade ("XiuXian", 0.3f, 0, 0);
						ShowSelectLight (currPlayer.transform);
						ToggleCamera (true);
						ToggleRoleLabel (false);
				} else {
						UIRoleTips.SetActive (false);
						HideSelectLight ();
						ToggleCamera (false);
						ToggleRoleLabel (true);
						pType = PlayerType.NONE;
				}
				// Runs in both branches, so the buy button and the role lights follow the new
				// state.
				UpdateLock ();
		}

		void ToggleRoleLabel (bool show)
		{
				foreach (var tl in tweenLabels) {
						tl.Reset ();
						// Showing fades alpha from 0 to 1 and hiding from 1 to 0; Reset comes
						// first so each tween restarts from its beginning.
						tl.from = show ? 0 : 1;
						tl.to = show ? 1 : 0;
						tl.PlayForward ();
				}
		}

		void ToggleCamera (bool lockCam)
		{
				string animName = string.Empty;
				switch (pType) {
				case PlayerType.WARRIOR:
						animName = "lockToWarrior";
						break;
				case PlayerType.WIZARD:
						animName = "lockToWizard";
						break;
				case PlayerType.SUMMONER:
						animName = "lockToSummoner";
						break;
				case PlayerType.BOXER:
						animName = "lockToBoxer";
						break;
				}
				if (lockCam) {
						camAnim.speed = 1f;
						// Locking plays the hero's camera state forward from its start; unlocking
						// sets speed to -1 and enters the same state at normalized offset 2, so it
						// plays backward.
						camAnim.CrossFade (animName, 0.3f, 0, 0f);
				} else {
						camAnim.speed = -1;
						camAnim.CrossFade (animName, 0.3f, 0, 2f);
				}
		}

		void ChangeDesc ()
		{
				switch (pType) {
				case PlayerType.WARRIOR:
						desc1.text = Utility.I18NText ("RoleDesc_Warrior1");
						desc2.text = Utility.I18NText ("RoleDesc_Warrior2");
						desc3.text = Utility.I18NText ("RoleDesc_Warrior3");
						desc4.text = Utility.I18NText ("RoleDesc_Warrior4");
						skillIcon1.spriteName = Utility.I18NText ("RoleDesc_WarriorSkillIcon1");
						skillIcon2.spriteName = Utility.I18NText ("RoleDesc_WarriorSkillIcon2");
						skillIcon3.spriteName = Utility.I18NText ("RoleDesc_WarriorSkillIcon3");
						txtBuyTip.text = Utility.I18NText ("UI_131");
						headIcon.spriteName = "touxiang3";
						break;
				case PlayerType.WIZARD:
						desc1.text = Utility.I18NText ("RoleDesc_Wizard1");
						desc2.text = Utility.I18NText ("RoleDesc_Wizard2");
						desc3.text = Utility.I18NText ("RoleDesc_Wizard3");
						desc4.text = Utility.I18NText ("RoleDesc_Wizard4");
						skillIcon1.spriteName = Utility.I18NText ("RoleDesc_WizardSkillIcon1");
						skillIcon2.spriteName = Utility.I18NText ("RoleDesc_WizardSkillIcon2");
						skillIcon3.spriteName = Utility.I18NText ("RoleDesc_WizardSkillIcon3");
						txtBuyTip.text = Utility.I18NText ("UI_129");
						headIcon.spriteName = "touxiang4";
						break;
				case PlayerType.SUMMONER:
						desc1.text = Utility.I18NText ("RoleDesc_Summoner1");
						desc2.text = Utility.I18NText ("RoleDesc_Summoner2");
						desc3.text = Utility.I18NText ("RoleDesc_Summoner3");
						desc4.text = Utility.I18NText ("RoleDesc_Summoner4");
						skillIcon1.spriteName = Utility.I18NText ("RoleDesc_SummonerSkillIcon1");
						skillIcon2.spriteName = Utility.I18NText ("RoleDesc_SummonerSkillIcon2");
						skillIcon3.spriteName = Utility.I18NText ("RoleDesc_SummonerSkillIcon3");
						txtBuyTip.text = Utility.I18NText ("UI_128");
						headIcon.spriteName = "touxiang2";
						break;
				case PlayerType.BOXER:
						desc1.text = Utility.I18NText ("RoleDesc_Boxer1");
						desc2.text = Utility.I18NText ("RoleDesc_Boxer2");
						desc3.text = Utility.I18NText ("RoleDesc_Boxer3");
						desc4.text = Utility.I18NText ("RoleDesc_Boxer4");
						skillIcon1.spriteName = Utility.I18NText ("RoleDesc_BoxerSkillIcon1");
						skillIcon2.spriteName = Utility.I18NText ("RoleDesc_BoxerSkillIcon2");
						skillIcon3.spriteName = Utility.I18NText ("RoleDesc_BoxerSkillIcon3");
						txtBuyTip.text = Utility.I18NText ("UI_130");
						headIcon.spriteName = "touxiang1";
						break;
				default:
						break;
				}
		}
		
		bool isFadeIn = false;
		void CheckFadeState ()
		{
				// Each call alternates between fading the description labels in and fading them
				// out.
				if (isFadeIn) {
						// When the hero changed during a fade-out, needFadeIn makes FinishTweenOut
						// start the fade-in again for the new hero.
						if (lastPType != pType)
								needFadeIn = true;
						StartFadeOut ();
				} else {
						StartFadeIn ();
				}
		}

		void StartFadeIn ()
		{
				isFadeIn = true;
				// Only desc1 starts visible; FadeIn2 to FadeIn4 each activate the next label as
				// the previous tween ends, so the four labels slide in one after another at 0.5 s
				// each.
				ChangeDesc ();
				desc1.gameObject.SetActive (true);
				desc2.gameObject.SetActive (false);
				desc3.gameObject.SetActive (false);
				desc4.gameObject.SetActive (false);
				currPlayer.MyAnimator.CrossFade ("XiuXian", 0.3f, 0, 0);
				ShowSelectLight (currPlayer.transform);
				// Slides from x = Screen.width/2 to -350; the later labels end at -250, -200 and
				// -150.
				TweenDesc (desc1.gameObject, new Vector3 (Screen.width / 2, 222, 0),
						new Vector3 (-350, 222, 0), fadeInSpeed, FadeIn2);
				Utility.FinishGuide (GuideType.RoleDesc01);
				Utility.NeedGuide (GuideType.LoginBtns);
		}
		
		const float fadeInSpeed = 0.5f;
		const float fadeOutSpeed = 0.2f;
		
		public void FadeIn2 ()
		{
				desc2.gameObject.SetActive (true);
				TweenDesc (desc2.gameObject, new Vector3 (Screen.width / 2, 158, 0),
						new Vector3 (-250, 150, 0), fadeInSpeed, FadeIn3);
		}

		public void FadeIn3 ()
		{
				desc3.gameObject.SetActive (true);

				TweenDesc (desc3.gameObject, new Vector3 (Screen.width / 2, 116, 0),
						new Vector3 (-200, 100, 0), fadeInSpeed, FadeIn4);
		}

		public void FadeIn4 ()
		{
				desc4.gameObject.SetActive (true);

				TweenDesc (desc4.gameObject, new Vector3 (Screen.width / 2, 74, 0),
						new Vector3 (-150, 50, 0), fadeInSpeed, FinishTweenIn);
		}

		public void FinishTweenIn ()
		{
				// The chain is done; UpdateAutoFadeOut starts the fade-out once 5 more real
				// seconds pass.
				autoFadeOutTime = 5f + Time.realtimeSinceStartup;
		}

		float autoFadeOutTime = 0f;
		void UpdateAutoFadeOut ()
		{
				// Zero means no deadline is pending; StartFadeOut sets it back to zero, so the
				// automatic fade-out fires once.
				if (autoFadeOutTime > 0f && isFadeIn) {
						if (Time.realtimeSinceStartup > autoFadeOutTime)
								StartFadeOut ();
				}
		}

		bool needFadeIn = false;
		public void StartFadeOut ()
		{
				isFadeIn = false;
				autoFadeOutTime = 0f;
				// Moves each label past the left edge: with Screen.width 1280 and a label 300
				// wide, the target x is -640 - 600 = -1240; each label takes 0.2 s.
				TweenDesc (desc1.gameObject, new Vector3 (-300, 222, 0),
						new Vector3 (-Screen.width / 2 - desc1.width * 2, 222, 0), fadeOutSpeed, FadeOut2);
		}

		public void FadeOut2 ()
		{
				TweenDesc (desc2.gameObject, new Vector3 (-250, 158, 0),
						new Vector3 (-Screen.width / 2 - desc2.width * 2, 158, 0), fadeOutSpeed, FadeOut3);
		}

		public void FadeOut3 ()
		{
				TweenDesc (desc3.gameObject, new Vector3 (-200, 116, 0),
						new Vector3 (-Screen.width / 2 - desc3.width * 2, 116, 0), fadeOutSpeed, FadeOut4);
		}

		public void FadeOut4 ()
		{

				TweenDesc (desc4.gameObject, new Vector3 (-150, 74, 0),
						new Vector3 (-Screen.width / 2 - desc4.width * 2, 74, 0), fadeOutSpeed, FinishTweenOut);
		}

		public void FinishTweenOut ()
		{
				HideSelectLight ();
				// The flag is cleared after use, so one change of hero causes one restart.
				if (needFadeIn) {
						StartFadeIn ();
						needFadeIn = false;
				}
		}

		GameObject selectParticle;
		void ShowSelectLight (Transform parent)
		{            
				// A single particle is reused and moved from hero to hero.
				if (selectParticle == null)
						selectParticle = GameGoManager.Instance.GetParticleByName ("States/SelectRoleLight");

				// The local transform is reset, so the effect sits at the hero's origin at unit
				// scale whatever its previous parent was.
				selectParticle.transform.parent = parent;
				selectParticle.transform.localPosition = Vector3.zero;
				selectParticle.transform.localRotation = Quaternion.identity;
				selectParticle.transform.localScale = Vector3.one;
				// firstClick makes this call drop the old instance and fetch a new one; clearing
				// the flag limits that to a single call.
				if (firstClick) {
						Destroy (selectParticle);
						selectParticle = GameGoManager.Instance.GetParticleByName ("States/SelectRoleLight");
						selectParticle.transform.parent = parent;
						selectParticle.transform.localPosition = Vector3.zero;
						selectParticle.transform.localRotation = Quaternion.identity;
						selectParticle.transform.localScale = Vector3.one;
						firstClick = false;
				}
				selectParticle.SetActive (true);
		}

		void HideSelectLight ()
		{
				if (selectParticle != null)
						selectParticle.SetActive (false);
		}

		void TweenDesc (GameObject go, Vector3 from, Vector3 to, float tweenSpeed, EventDelegate.Callback callBack)
		{
				TweenPosition tp = go.GetComponent<TweenPosition> ();

				tp.Reset ();
				tp.from = from;
				tp.to = to;
				tp.duration = tweenSpeed;
				tp.PlayForward ();
		
				// The final true adds the callback as one-shot, so it is removed after it fires
				// and a replayed tween does not run old chain steps.
				EventDelegate.Add (tp.onFinished, callBack, true);
		}
}
