/*
 * Drives the in-game HUD: joystick, role slots, skill buttons with per-role cooldowns, HP/MP
 * bottles, the bullet-time energy bar, an end-of-level countdown, pause and sound buttons, and the
 * scene-name banner. Awake publishes the singleton, and Start subscribes HandlerEvents to
 * role-change and finger events before the first role refresh. Update then advances cooldowns, the
 * energy bar, the bottle gauges and the countdown each frame. Skill buttons read the current
 * player type as an index into the cooldown table and the icon name arrays. OnEnable and OnDisable
 * switch between scene music and menu music.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class UI_InGameUI : MonoBehaviour {
	
	public static UI_InGameUI Instance;
	
	/// <summary>
	/// Four role slots. UpdateAllRoleInfos fills them from index 0 and hides the unused tail.
	/// </summary>
	public UI_RoleState[] pStates = new UI_RoleState[4];
	public UISprite ballBg;
	public UISprite ball;
	
	//血量条
	public UISprite mpBottle;
	public UISprite mpLine;
	public UISprite hpBottle;
	public UISprite hpLine;
	
	//SKILL
	public UISprite IconSkillCommon;
	public UISprite IconSkill1;
	public UISprite CdSkill1;
	
	public UISprite IconSkill2;
	public UISprite CdSkill2;
	
	public UISprite IconSkill3;
	public UISprite CdSkill3;
	
	public UISprite spriteSpecialSkill;
	public UILabel countDown;
	
	public GameObject PauseUI;
	public UISprite btnSound;
	public UISprite btnMusic;
	
	public UILabel SceneName;
	
	/// <summary>
	/// Sprite names indexed by the player type's integer value. The order must match the PlayerType
	/// values used as indices in UpdateSkillIcons.
	/// </summary>
	private string[] skillCommonName = new string[]{
		"战士--普通攻击", "法师--普通攻击", "召唤--普通攻击", "拳师--普通攻击",
	};
	private string[] skill1 = new string[]{
		"战士--冲撞", "法师--冰封", "召唤--召唤傀儡", "拳师--横扫",
	};
	private string[] skill2 = new string[]{
		"战士--旋风斩", "法师--激光", "召唤--陷阱", "拳师--气功球",
	};
	
	private string[] skill3 = new string[]{
		"战士--格挡", "法师--火球", "召唤--魅惑", "拳师--震击",
	};
	
	/// <summary>
	/// Remaining cooldown seconds, indexed as [player type, skill 0..2]. Values count down even for
	/// roles not on screen.
	/// </summary>
	private float[,] cdTimes = new float[4, 3];
	/// <summary>
	/// Seconds a skill stays locked after casting. It is also the divisor for the cooldown overlay
	/// fill.
	/// </summary>
	private const float DefaultCDTime = 3;
	
	void Awake() {
		Instance = this;
	}
	
  	/// <summary>
  	/// Events are registered before the first refresh, so a role change that arrives later also
  	/// re-runs UpdateAllRoleInfos through HandlerEvents.
  	/// </summary>
  	void Start() {
		IsContinueCommonSkill = false;
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_CHANGE_PLAYER, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINGER_DOWN, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINGER_UP, HandlerEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_MOVE, HandlerEvents);
		UpdateAllRoleInfos();
	}
	
	void Update() {
		UpdateCooldown();
		UpdateSpecialSkill();
		UpdateBottles();
		UpdateCountDown();
	}
	
	/// <summary>
	/// Enabling the HUD saves game info and closes the pause panel, which also resumes the game. It
	/// then swaps the UI audio listener off and plays the scene's bgm only when one is configured.
	/// </summary>
	void OnEnable() {
		GameInfoManager.Instance.SaveGameInfo();
		ClosePauseUI();
		UpdateSoundBtns();
		AudioManager.DisableUIListener();
		AudioManager.StopMusicUI();
		if(!string.IsNullOrEmpty(LoadScene.Instance.currentSceneCfg.bgm)) {
			AudioManager.PlayMusicUI(LoadScene.Instance.currentSceneCfg.bgm);
		}
		Utility.NeedGuide(GuideType.BtnCommonAttack);
		ShowSceneName();
	}
	
	/// <summary>
	/// Clears any running countdown so it does not resume on the next enable, then restores the
	/// menu background music.
	/// </summary>
	void OnDisable() {
		ResetCountDown();
		AudioManager.EnableUIListener();
		AudioManager.StopMusicUI();
		AudioManager.PlayMusicUI(Define.Sound_UI_BG);
	}
	
	/// <summary>
	/// Both finger events carry two float strings in vParam[0] and vParam[1]. For GE_FINGER_DOWN
	/// they are a screen position; for GE_START_MOVE they are a direction, normalized before it
	/// moves the knob.
	/// </summary>
	public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam) {
		switch(gameEventId) {
		case GAME_EVENT_ID.GE_CHANGE_PLAYER: {
			UpdateAllRoleInfos();
			ReColorLaserIcon(Color.white);
			break;
		}
		case GAME_EVENT_ID.GE_FINGER_DOWN: {
			Vector2 v = new Vector2(Convert.ToSingle(vParam[0]), Convert.ToSingle(vParam[1]));
			ShowControl(v);
			break;
		}
		case GAME_EVENT_ID.GE_FINGER_UP: {
			HideControl();
			break;
		}
		case GAME_EVENT_ID.GE_START_MOVE: {
			Vector2 v = new Vector2(Convert.ToSingle(vParam[0]), Convert.ToSingle(vParam[1]));
			v.Normalize();
			UpdateControlBall(v);
			break;
		}
		default: {
			break;
		}
		}
	}
	
	/// <summary>
	/// Converts screen pixels to viewport 0..1 by dividing by the screen size and clamping, then
	/// places the joystick base through the UI camera. Example: x=480 on a 960-wide screen gives
	/// viewport 0.5.
	/// </summary>
	private void ShowControl(Vector2 ballPos) {
		Vector3 viewportPos = ballPos;
		viewportPos.x = Mathf.Clamp01(viewportPos.x / Screen.width);
		viewportPos.y = Mathf.Clamp01(viewportPos.y / Screen.height);
		ballBg.transform.position = UICamera.currentCamera.ViewportToWorldPoint(viewportPos);
		ballBg.gameObject.SetActive(true);
	}
	
	private void HideControl() {
		ballBg.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The direction arrives normalized, so its magnitude is 1 and the knob sits 60 units from the
	/// base center along that direction.
	/// </summary>
	private void UpdateControlBall(Vector2 ballPos) {
		ball.transform.localPosition = ballPos.magnitude * ballPos * 60.0f;
	}
	
	/// <summary>
	/// Walks the four role types starting at the current one and wrapping past 3, so the current
	/// role always lands in slot 0. Example: current 2 with all roles enabled fills the slots with
	/// 2, 3, 0, 1. Disabled roles are skipped, and the remaining slots are hidden.
	/// </summary>
	private void UpdateAllRoleInfos() {
		int index = 0;
		int nCurr = (int)PlayerManager.Instance.CurrentPlayerType;
		for(int i = 0; i < 4; ++i) {
			if(nCurr >= 4) {
				nCurr = 0;
			}
			if(PlayerManager.Instance.CheckEnableRoleType(nCurr)) {
				pStates[index].UpdateRoleInfo(PlayerManager.Instance.GetPlayerAttr(nCurr), (PlayerType)nCurr);
				pStates[index].gameObject.SetActive(true);
				++index;
			}
			++nCurr;
		}
		for(int j = index; j < 4; ++j) {
			pStates[j].gameObject.SetActive(false);
		}
		UpdateSkillIcons();
	}
	
  	public void ChangeRole() {
		PlayerManager.Instance.PollPlayer();
		AudioManager.PlaySoundUI(Define.Sound_UI_ChangeHero);
		Utility.FinishGuide(GuideType.ChangeRole);
  	}
	
	/// <summary>
	/// True when the player is out of control or its AI manager is not free.
	/// </summary>
	private bool isBusy() {
		Player player = PlayerManager.Instance.CurrentPlayer;
		bool ret = player.OutOfControl;
		ret = ret || !(player.aiManager.IsFree());
		return ret;
	}
	
	/// <summary>
	/// Same as isBusy, except an AI that is busy with a CommandState command does not count as
	/// busy.
	/// </summary>
	private bool isBusyWithoutBeHit() {
		Player player = PlayerManager.Instance.CurrentPlayer;
		bool ret = player.OutOfControl;
		if(!player.aiManager.IsFree() && !(player.aiManager.GetCurrentCmd() is CommandState)) {
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// Only the out-of-control flag blocks a normal attack; it has no cooldown and no AI check. The
	/// player turns toward a target before the role-specific attack.
	/// </summary>
	public void SpellCommonSkill() {
		if (PlayerManager.Instance.CurrentPlayer.OutOfControl) {
			return;
		}
		PlayerManager.Instance.CurrentPlayer.faceBestMonster();
		switch (PlayerManager.Instance.CurrentPlayerType) {
			case PlayerType.WARRIOR:
				PlayerManager.Instance.CurrentPlayer.WarriorAttack();
				break;
			case PlayerType.WIZARD:			
				PlayerManager.Instance.CurrentPlayer.WizardAttackCommon();
				break;
			case PlayerType.SUMMONER:			
				PlayerManager.Instance.CurrentPlayer.SummonerAttack();
				break;
			case PlayerType.BOXER:
				PlayerManager.Instance.CurrentPlayer.BoxerAttack();
				break;
			default:
				break;
		}
		Utility.FinishGuide(GuideType.BtnCommonAttack);
	}
	
	public bool IsContinueCommonSkill {
		get;
		set;
	}
	
	/// <summary>
	/// Sets the hold flag, which ReleaseCommonSkill clears, and fires one attack immediately.
	/// </summary>
	public void HoldCommonSkill() {
		IsContinueCommonSkill = true;
		SpellCommonSkill();
	}
	
	public void ReleaseCommonSkill() {
		IsContinueCommonSkill = false;
	}
	
	
	/// <summary>
	/// The guide step is marked finished before the busy and cooldown checks, so it completes even
	/// if the cast is refused.
	/// </summary>
	public void SpellSkill01() {
		//引导结束
		Utility.FinishGuide(GuideType.BtnSkills);
		
		if (isBusyWithoutBeHit()) {
			return;
		}

		int indexPlayer = (int)PlayerManager.Instance.CurrentPlayerType;	
		if (cdTimes[indexPlayer, 0] > 0) {
			return;
		}
		
		switch (PlayerManager.Instance.CurrentPlayerType) {
			case PlayerType.WARRIOR:
				PlayerManager.Instance.CurrentPlayer.WarriorChongZhuang();
				break;
			case PlayerType.WIZARD:			
				PlayerManager.Instance.CurrentPlayer.WizardAttackIcicle();
				break;
			case PlayerType.SUMMONER:			
				PlayerManager.Instance.CurrentPlayer.SummonerPuppet();
				break;
			case PlayerType.BOXER:
				PlayerManager.Instance.CurrentPlayer.BoxerHengSao();
				break;
			default:
				break;
		}
		// The cooldown starts after the cast call. A refused cast returns earlier and does not
		// start it.
		cdTimes[indexPlayer, 0] = DefaultCDTime;
	}
	
	public void SpellSkill02() {
		// The wizard skips the busy check here, so the laser can fire while other commands run.
		if (isBusyWithoutBeHit() && PlayerManager.Instance.CurrentPlayerType != PlayerType.WIZARD) {
			return;
		}
				
		int indexPlayer = (int)PlayerManager.Instance.CurrentPlayerType;
		if (cdTimes[indexPlayer, 1] > 0) {
			return;
		}
		// The cooldown is set before the cast. The wizard branch then zeroes it, so the laser
		// never has a cooldown.
		cdTimes[indexPlayer, 1] = DefaultCDTime;
		switch (PlayerManager.Instance.CurrentPlayerType) {
			case PlayerType.WARRIOR:
				PlayerManager.Instance.CurrentPlayer.WarriorRotationAttack();
				break;
			case PlayerType.WIZARD:
				PlayerManager.Instance.CurrentPlayer.WizardAttackLaser();
				cdTimes[indexPlayer, 1] = 0;
				break;
			case PlayerType.SUMMONER:
				PlayerManager.Instance.CurrentPlayer.SummonerTrap();				
				break;
			case PlayerType.BOXER:
				PlayerManager.Instance.CurrentPlayer.BoxerKuaiQuan();
				break;
			default:
				break;
		}
	}
	
	public void SpellSkill03() {
		if (isBusyWithoutBeHit()) {
			return;
		}
		
		int indexPlayer = (int)PlayerManager.Instance.CurrentPlayerType;
		if (cdTimes[indexPlayer, 2] > 0) {
			return;
		}
		
		
		switch (PlayerManager.Instance.CurrentPlayerType) {
			case PlayerType.WARRIOR:
				PlayerManager.Instance.CurrentPlayer.WarriorParry();
				break;
			case PlayerType.WIZARD:
				PlayerManager.Instance.CurrentPlayer.WizardAttackThunder();
				break;
			case PlayerType.SUMMONER:
				PlayerManager.Instance.CurrentPlayer.SummonerBetray();
				break;
			case PlayerType.BOXER:
				PlayerManager.Instance.CurrentPlayer.BoxerZhenDi();
				break;
			default:
				break;
		}
		cdTimes[indexPlayer, 2] = DefaultCDTime;
	}
	
	/// <summary>
	/// Role changes call this with white to restore the second skill icon's tint.
	/// </summary>
	public void ReColorLaserIcon(Color c) {
		IconSkill2.color = c;
	}
	
	public void SpellSkillSpecial() {
		Umeng.GA.Use("bulletTime", 1, 0);
		Utility.FinishGuide(GuideType.UseBulletTime);
		BulletTimeSystem.Instance.Play();
	}
	
	//============ Bottles
	public void DrinkHpBottle() {
		Utility.FinishGuide(GuideType.UseBloodBottle);
		
		Player player = PlayerManager.Instance.CurrentPlayer;
		if (player.IsDead()) {
			return;
		}
		int nBottleNum = GameInfoManager.Instance.Infos.BloodBottle;
		if (nBottleNum > 0) {
			Umeng.GA.Use("HPBottle", 1, 0);
			float maxAddHp = player.MaxHp - player.CurrentHP;
			if (maxAddHp > 0) {
				float fValue = Mathf.Min(maxAddHp, nBottleNum);
				GameInfoManager.Instance.ReduceBloodBottle(fValue);
				player.AddHp(fValue);
				UpdateBottles();
				AudioManager.PlaySoundUI(Define.Sound_UI_HpBottle);
			}
		}
	}
	
	/// <summary>
	/// Mirrors DrinkHpBottle for mana: it adds min(missing MP, bottles) and deducts the same
	/// amount.
	/// </summary>
	public void DrinkMpBottle() {
		Utility.FinishGuide(GuideType.UseManaBottle);
		
		Player player = PlayerManager.Instance.CurrentPlayer;
		if (player.IsDead()) {
			return;
		}
		int nBottleNum = GameInfoManager.Instance.Infos.ManaBottle;
		if (nBottleNum > 0) {
			Umeng.GA.Use("MPBottle", 1, 0);
			float maxAddMp = player.MaxMp - player.CurrentMP;
			if (maxAddMp > 0) {
				float fValue = Mathf.Min(maxAddMp, nBottleNum);
				GameInfoManager.Instance.ReduceManaBottle(fValue);
				player.AddMp(fValue);
				UpdateBottles();
				AudioManager.PlaySoundUI(Define.Sound_UI_MpBottle);
			}
		}
	}
	
	private void UpdateBottles() {
		// Fill is stock / Max_BottleNum. Adding 0.0f forces float division, so 50 of 100 gives 0.5
		// rather than 0.
		hpBottle.fillAmount = (GameInfoManager.Instance.Infos.BloodBottle + 0.0f) / DynamicDefine.Max_BottleNum;
		UpdateBottle(hpLine, hpBottle);
		mpBottle.fillAmount = (GameInfoManager.Instance.Infos.ManaBottle + 0.0f) / DynamicDefine.Max_BottleNum;
		UpdateBottle(mpLine, mpBottle);
	}
	
	/// <summary>
	/// The level line shows only for fills strictly between 0.1 and 0.8. It drops from the bottle's
	/// y by the empty fraction of its height. Its width is 30 at empty or full and peaks at 45 at
	/// half; for example, fill 0.3 gives (0.5-0.2)*30+30 = 39.
	/// </summary>
	private void UpdateBottle(UISprite line, UISprite bottle) {
		line.gameObject.SetActive(bottle.fillAmount < 0.8 && bottle.fillAmount > 0.1);
		Vector3 v = line.transform.localPosition;
		v.y = bottle.transform.localPosition.y - bottle.height * (1 - bottle.fillAmount);
		line.transform.localPosition = v;
		int width = Convert.ToInt32((0.5 - Math.Abs(bottle.fillAmount - 0.5)) * 30 + 30);
		line.width = width;
	}
	
	//============ Skills
	private void UpdateSkillIcons() {
		int currentPlayer = (int)PlayerManager.Instance.CurrentPlayerType;
		IconSkillCommon.spriteName = skillCommonName[currentPlayer];
		IconSkill1.spriteName = skill1[currentPlayer];
		IconSkill2.spriteName = skill2[currentPlayer];
		IconSkill3.spriteName = skill3[currentPlayer];
	}
	
	/// <summary>
	/// Every role's timers tick down, but only the current role's three overlays are shown. Fill is
	/// remaining/3; for example, 1.5 s left gives 0.5. The overlay is hidden once the timer is at
	/// or below zero.
	/// </summary>
	private void UpdateCooldown() {
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 3; j++) {
				if (cdTimes[i, j] > 0) {
					cdTimes[i, j] -= Time.deltaTime;
				}
			}
		}
		int currentPlayer = (int)PlayerManager.Instance.CurrentPlayerType;
		bool isCoolingDown = cdTimes[currentPlayer, 0] > 0;
		if (isCoolingDown)
			CdSkill1.fillAmount = cdTimes[currentPlayer, 0] / DefaultCDTime;
		CdSkill1.gameObject.SetActive(isCoolingDown);
		isCoolingDown = cdTimes[currentPlayer, 1] > 0;
		if (isCoolingDown)
			CdSkill2.fillAmount = cdTimes[currentPlayer, 1] / DefaultCDTime;
		CdSkill2.gameObject.SetActive(isCoolingDown);
		isCoolingDown = cdTimes[currentPlayer, 2] > 0;
		if (isCoolingDown)
			CdSkill3.fillAmount = cdTimes[currentPlayer, 2] / DefaultCDTime;
		CdSkill3.gameObject.SetActive(isCoolingDown);
	}
	
	private void UpdateSpecialSkill() {
		// Energy is shown as a fraction of 15. Example: 7.5 energy gives a half-filled bar.
		spriteSpecialSkill.fillAmount = BulletTimeSystem.Instance.TimeEnergy / 15f;
	}
	
	float timeLimit;
	string showText = string.Empty;
	/// <summary>
	/// Loads the localized format string and arms a 10-second countdown; UpdateCountDown runs it
	/// each frame.
	/// </summary>
	internal void StartCountDown() {
		showText = Utility.I18NText("Msg_010");
		timeLimit = 10;
		countDown.gameObject.SetActive(true);
	}
	
	private void UpdateCountDown() {
		if(timeLimit > 0) {
			// Rounding up makes the label show 10 down to 1 rather than 9 down to 0.
			countDown.text = string.Format(showText, Mathf.CeilToInt(timeLimit));
			timeLimit -= Time.deltaTime;
			// This branch runs once, on the frame the timer crosses zero. timeLimit stays at or
			// below zero afterwards, so the outer check stops further updates.
			if(timeLimit <= 0) {
				{ // 倒计时结束，自动帮结算成功
					UIManager.ShowEndGameUI(true);
					
					CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_DESTROY_BONUS);
					countDown.gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void ResetCountDown() {
		timeLimit = 0;
		countDown.gameObject.SetActive(false);
	}
	
	//============ 暂停
	public void ShowPauseUI() {
		GameInfoManager.Instance.PauseGame();
		PauseUI.SetActive(true);
	}
	
	public void ClosePauseUI() {
		GameInfoManager.Instance.ResumeGame();
		PauseUI.SetActive(false);
	}
	
	/// <summary>
	/// Teardown order: notify listeners, clear the level config, the player and the monsters, stop
	/// bullet time, show the menus, and save last.
	/// </summary>
	public void Exit() {
		Umeng.GA.FailLevel("level" + LevelManager.Instance.CurrentLevelIndex.ToString());
		CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_EXIT_LEVEL); //回退关卡等
		LevelManager.Instance.ClearLevelCfg(); // 关卡信息（波数等）清掉
		PlayerManager.Instance.ClearCurrentPlayer(); // 人物清掉
		MonsterGenerator.Instance.Clear();
		BulletTimeSystem.Instance.Stop();
		UIManager.ShowAllMenuUI();
		GameInfoManager.Instance.SaveGameInfo(); //保存下数据
	}
	
	//============ 声音设置
	void UpdateSoundBtns() {
		EnableSound(AudioManager.IsEnableSound());
		EnableMusic(AudioManager.IsEnableMusic());
	}
	
	public void ToggleSound() {
		AudioManager.ToggleSound();
		UpdateSoundBtns();
	}
	
	public void ToggleMusic() {
		AudioManager.ToggleMusic();
		UpdateSoundBtns();
	}
	
	void EnableSound(bool enable) {
		// White marks the setting as on and black as off. Both buttons are refreshed after every
		// toggle.
		btnSound.color = enable ? Color.white : Color.black;
	}
	
	void EnableMusic(bool enable) {
		btnMusic.color = enable ? Color.white : Color.black;
	}
	
	//============ 显示场景名称
	void ShowSceneName() {
		SceneName.gameObject.SetActive(true);
		SceneName.text = Utility.I18NText(LoadScene.Instance.currentSceneCfg.name);
		SceneName.alpha = 1f;
		// The label starts stretched 50 times on x and shrinks to normal scale in 0.2 s. The
		// one-shot finish callback then starts the fade-out.
		SceneName.transform.localScale = new Vector3(50, 1, 1);
		TweenScale ts = TweenScale.Begin(SceneName.gameObject, 0.2f, Vector3.one);
		ts.delay = 0;
		EventDelegate.Add(ts.onFinished, SceneNameFadeOut, true);
	}
	
	//显示名称延迟隐藏效果
	public void SceneNameFadeOut() {
		// Holds the name fully visible for 2 s, then fades its alpha to 0 over 1 s.
		TweenAlpha ta = TweenAlpha.Begin(SceneName.gameObject, 1f, 0);
		ta.delay = 2;
	}
}
