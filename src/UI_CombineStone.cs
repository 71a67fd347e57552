/*
 * Lets the player merge stones of one of ten kinds into the next kind. The toggles pick the kind.
 * StartCombine checks the stock, the tier and the gold, then opens a confirmation box that is
 * given this object and the name StartProgress. StartProgress sets a real-time deadline, and
 * FixedUpdate spins stoneResRoot until that deadline passes. FinishCombine then asks
 * GameInfoManager to merge, previews the result icon and refreshes the count labels. currIndex
 * follows the current toggle, while combineIndex keeps the kind that was confirmed.
 */
using UnityEngine;

public class UI_CombineStone : MonoBehaviour {
	/// <summary>
	/// Length of the spin in real seconds; it also sets the turn rate worked out in StartProgress.
	/// </summary>
	private const float MaxTime = 2f;
	public GameObject stoneResRoot;
	public UISprite stoneResult;
	public UISprite[] stoneSources;
	public UIToggle[] toggleStones = new UIToggle[10];
	public UILabel[] lblNums = new UILabel[10];
	
	
	public UIButton btnCombine;
	private int currIndex;
	private int combineIndex;
	
	
	void Start ()
	{
		btnCombine.isEnabled = false;
	}
	
	/// <summary>
	/// Set by StartProgress and cleared in UpdateProgress once the deadline passes; FixedUpdate
	/// spins the root only while it is set.
	/// </summary>
	bool startProgress;
	float finishTime;
	float rSpeed;
	void FixedUpdate ()
	{
		if (startProgress)
			UpdateProgress ();
	}
	
	void OnEnable ()
	{
		UpdateStoneNum ();
	}
	
	void UpdateStoneNum ()
	{
		// Indices 0 to 9 match the toggles and GetStoneIcon; a null label slot is skipped, so
		// fewer than ten labels may be wired.
		for (int i = 0; i<10; i++) {
			if (lblNums [i] != null)
				lblNums [i].text = GameInfoManager.Instance.GetStoneNum (i).ToString ();
		}
		
		if (Utility.IsFinishGuide (GuideType.CombStoneOpen))
			Utility.NeedGuide (GuideType.CombStoneSelectStone);
	}
	
	public void StartCombine ()
	{
		currIndex = GetSelectStone ();
		combineIndex = currIndex;
		bool enable = CheckEnable (currIndex);
		
		if (enable) {
			// The gold cost depends on the kind; CheckGoldEnough decides whether the box appears,
			// and the cost is formatted into the box text.
			int gold = GameInfoManager.Instance.GetAddStoneGold (currIndex);
			if (Utility.CheckGoldEnough (gold)) {
				Umeng.Analytics.Event ("hechenggems", currIndex.ToString ());
				// The last two arguments name this object and StartProgress, so renaming that
				// method means updating this string.
				UI_MsgBox.Instance.ShowType1 (Utility.I18NText ("Msg_003"),
					string.Format (Utility.I18NText ("Msg_018"), gold),
				                             gameObject, "StartProgress");
				
				Utility.FinishGuide (GuideType.CombStoneGen);
			}
		}
	}
	
	public void ToggleStone ()
	{
		currIndex = GetSelectStone ();
		// Clears an earlier result icon, so a new selection shows the placeholder until the next
		// merge.
		stoneResult.spriteName = "Icon-Quest";
		UpdateCombineStoneInfo ();
		
		if (currIndex == 0) {
			Utility.FinishGuide (GuideType.CombStoneSelectStone);
		}
	}
	
	public void Exit ()
	{
		if (startProgress) {
			UI_MsgBox.Instance.ShowType2 (Utility.I18NText ("UI_116"));
			return;
		}
		
		UIManager.HideCombineStone ();
	}
	
	
	
	
	void UpdateCombineStoneInfo ()
	{
		if (currIndex == -1)
			return;
		
		string icon = GetStoneIcon (currIndex);
		int num = GameInfoManager.Instance.GetStoneNum (currIndex);
		
		// Fills up to three source slots with the kind's icon: with num 2, slots 0 and 1 show it
		// and slot 2 is blanked; stoneSources needs at least three entries.
		for (int i = 0; i<3; i++) {
			if (i < num) {
				stoneSources [i].spriteName = icon;
			} else {
				stoneSources [i].spriteName = string.Empty;
			}
		}
	}
	
	int GetSelectStone ()
	{
		int index = -1;
		// There is no break, so when several toggles are on the highest index wins; -1 means none,
		// which also disables the combine button below.
		for (int i = 0; i<10; i++) {
			if (toggleStones [i] != null && toggleStones [i].value) {
				index = i;
			}
		}
		
		btnCombine.isEnabled = (index != -1);
		return index;
	}
	
	string GetStoneIcon (int stoneIndex)
	{
		string icon = "Icon-Quest";
		switch (stoneIndex) {
		case 0:
			icon = "SA01";
			break;
		case 1:
			icon = "SA02";
			break;
		case 2:
			icon = "SA03";
			break;
		case 3:
			icon = "SA04";
			break;
		case 4:
			icon = "SA05";
			break;
		case 5:
			icon = "SH01";
			break;
		case 6:
			icon = "SH02";
			break;
		case 7:
			icon = "SH03";
			break;
		case 8:
			icon = "SH04";
			break;
		case 9:
			icon = "SH05";
			break;
		default:
			break;
		}
		
		return icon;
	}
	
	void PreviewCombinedStone ()
	{
		// The result is the next index: kind 2 previews index 3's icon. CheckEnable refuses 4 and
		// 9, so 0–3 map to 1–4 and 5–8 map to 6–9.
		int stoneIndex = currIndex + 1;
		string icon = GetStoneIcon (stoneIndex);
		stoneResult.spriteName = icon;
	}
	
	bool CheckEnable (int index)
	{
		bool enable = false;
		if (index == -1) {
			UI_MsgBox.Instance.ShowType2 (Utility.I18NText ("Msg_011"));
		} else {
			int num = GameInfoManager.Instance.GetStoneNum (index);
			// Stock below Define.CombineStoneMinNum refuses the merge and shows Msg_012.
			if (num < Define.CombineStoneMinNum) {
				UI_MsgBox.Instance.ShowType2 (Utility.I18NText ("Msg_012"));
			} else {
				enable = true;
			}
		}
		
		// Indices 4 and 9 end each five-icon group and have no next kind in that group, so they
		// are refused even when there is enough stock.
		if (index == 4 || index == 9) {
			UI_MsgBox.Instance.ShowType2 (Utility.I18NText ("Msg_014"));
			enable = false;
		}
		
		return enable;
	}

	void StartProgress ()
	{
		stoneResult.spriteName = "Icon-Quest";
		startProgress = true;
		finishTime = Time.realtimeSinceStartup + MaxTime;
		// Degrees per FixedUpdate step: with fixedDeltaTime 0.02 there are 50 steps a second and
		// 100 over MaxTime, so 360/100*6 = 21.6 degrees, six full turns in all.
		rSpeed = 360f / (1f / Time.fixedDeltaTime * MaxTime) * 6f;
		
		AudioManager.PlaySoundUI (Define.Sound_UI_XuanZhuan);
	}
	
	void UpdateProgress ()
	{
		// When the deadline is reached, the root is snapped back to identity rotation before the
		// merge, so the result shows unrotated.
		if (Time.realtimeSinceStartup >= finishTime) {
			stoneResRoot.transform.localRotation = Quaternion.identity;
			startProgress = false;
			FinishCombine ();
		} else {
			stoneResRoot.transform.Rotate (0, 0, rSpeed);
		}
	}
	
	void FinishCombine ()
	{
		// Combine runs only after the animation; Exit is blocked while startProgress is set so it
		// cannot be skipped. The stone merged is the one confirmed, whatever is toggled since.
		currIndex = combineIndex;
		bool success = GameInfoManager.Instance.CombineStone (currIndex);
		if (success) {
			ShowSuccessParticle ();
			PreviewCombinedStone ();
			int stoneIndex = currIndex + 1;
			UI_MsgBox.Instance.ShowType2 (string.Format (Utility.I18NText ("Msg_013"), Utility.I18NText ("StoneName" + stoneIndex)));
			UpdateStoneNum ();
			
			AudioManager.PlaySoundUI (Define.Sound_UI_CombineStone);
		}
		// Pushed whether the merge succeeded or not, so listeners refresh stone data either way.
		CEventSystem.Instance.PushEvent (GAME_EVENT_ID.GE_UPDATE_STONE);
	}

	void ShowSuccessParticle ()
	{
		GameObject particle = GameGoManager.Instance.GetParticleByName ("UI/CombinedStoneSuccess");
		Utility.ChangeRQFront (particle);
		// Parented to the result sprite at its origin, so the effect plays over the new stone.
		particle.transform.parent = stoneResult.transform;
		particle.transform.localPosition = Vector3.zero;
	}
}
