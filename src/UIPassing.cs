/*
 * Plays a two-panel curtain transition. The left and right panels slide in from 1000 units off
 * either side, run the queued callbacks once they meet, then slide back out half a second of real
 * time later. The left tween's finish event drives the isFadeIn/isFadeOut flags, and Update fires
 * the delayed fade-out.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPassing : MonoBehaviour
{
	public static UIPassing Inst;
	Vector3 leftFrom = new Vector3(-1000, 0, 0);
	Vector3 rightFrom = new Vector3(1000, 0, 0);

	private float startFadeOutTime;
	public GameObject left;
	public GameObject right ;

	private TweenPosition tpLeft;
	private TweenPosition tpRight;

	private bool isFadeIn;
	private bool isFadeOut;


	[HideInInspector]
	private List<EventDelegate> onFinishFadeIn = new List<EventDelegate>();

	void Awake()
	{
		Inst = this;

		tpLeft = left.AddComponent<TweenPosition>();
		tpLeft.from = leftFrom;
		tpLeft.to = new Vector3(10f, 0, 0);
		tpLeft.duration = 0.3f;

		tpRight = right.AddComponent<TweenPosition>();
		tpRight.from = rightFrom;
		tpRight.to = Vector3.zero;
		tpRight.duration = 0.3f;

		// Only the left tween is watched. Both tweens last 0.3 s, and its finish event fires after
		// both forward and reverse play, so FinishFadeIn tells the two cases apart by the flags.
		EventDelegate.Add(tpLeft.onFinished, FinishFadeIn);
		// Starts hidden by playing the slide-out.
		FadeOut();
	}
	
	void Update()
	{
		// Update, unlike FixedUpdate, runs at time scale zero, and real time is used, so the delay
		// still runs while the game is paused. Zero means nothing is pending.
		if (startFadeOutTime > 0 && Time.realtimeSinceStartup > startFadeOutTime)
		{
			startFadeOutTime = 0;
			FadeOut();
		}
	}
	public void FinishFadeIn()
	{
		if (isFadeIn)
		{
			isFadeIn = false;
			startFadeOutTime = Time.realtimeSinceStartup + 0.5f;
			EventDelegate.Execute(onFinishFadeIn);
		}
		else if (isFadeOut)
		{
			isFadeOut = false;
		}
	}

	

	public void Show(EventDelegate.Callback myEvent)
	{
		if (isFadeIn)
		{
			//已经Fadein 了 不会追加onFinishFadeIn.
			return;
		}

		// During a fade-out, Show does nothing, and myEvent is dropped rather than queued.
		if (!isFadeOut)
		{
			FadeIn();
			// Passing true marks the callback as one-shot, so it runs only once.
			EventDelegate.Add(onFinishFadeIn, myEvent, true);
		}
	}

	private void FadeIn()
	{

		isFadeIn = true;
		tpLeft.PlayForward();
		tpRight.PlayForward();

	}

	private void Hide()
	{
		if (isFadeOut)
		{
			//已经退了， 
			return;
		}
		if (!isFadeIn)
		{
			FadeOut();
		}
	}

	private void FadeOut()
	{
		isFadeOut = true;
		tpLeft.PlayReverse();
		tpRight.PlayReverse();
	}

}
