/*
 * Shows the hit combo count and fades it out over five seconds of TimeSystem time after the latest
 * hit, then hides the object. ChangeHitNum does not activate the object, so Show is needed for the
 * count to appear.
 */
using UnityEngine;

public class UI_DoubleHit : MonoBehaviour {
	public static UI_DoubleHit Instance;
	public TweenScale tweenScale;
	public UILabel lblHitNum;
	public UISprite bg;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Update ()
	{
		UpdateAlpha ();
	}
	
	float lastHitTime;
	void SetHitNum (int num)
	{
		lastHitTime = TimeSystem.Instance.GetTimeNow ();
		lblHitNum.text = num.ToString ();
		tweenScale.enabled = true;
		tweenScale.Reset ();
	}
	
	void UpdateAlpha ()
	{
		// Zero until the first hit, so no fading runs before it.
		if (lastHitTime <= 0f)
			return;

		float delta = (TimeSystem.Instance.GetTimeNow () - lastHitTime);
		if (delta >= 5f) {
			Hide ();
		} else {
			// Linear fade: 2.5 s after a hit, alpha is 1 - 2.5/5 = 0.5.
			float alpha = 1f - delta / 5f;
			lblHitNum.alpha = alpha;
			bg.alpha = alpha;
		}
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}
	
	public void ChangeHitNum (int num)
	{
		SetHitNum (num);
	}
}
