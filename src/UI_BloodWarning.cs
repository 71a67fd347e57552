/*
 * Turns the health fraction sent with GE_SHOW_BLOODWARNING into a pulsing overlay and a looping
 * heartbeat once it drops below limitShowPercent. The event sets baseAlpha, and FixedUpdate then
 * moves currAlpha back and forth around it. Game over hides the overlay and clears the heartbeat
 * clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BloodWarning : MonoBehaviour
{
    public UISprite[] pics;
    public GameObject root;
    /// <summary>
    /// Fractions below 0.3 show the warning; 0.3 or more hides it and pauses the sound.
    /// </summary>
    private float limitShowPercent = 0.3f;
    //
    private float deltaAlpha = -0.01f;
    private float rangeAlpha = 0.1f;
    //
    private bool startShowing = false;
    private float baseAlpha;
    private float currAlpha;
    /// <summary>
    /// The two flags stop the direction from flipping again while alpha is still past the same
    /// bound.
    /// </summary>
    private bool turnedAtBottom = false;
    private bool turnedAtTop = false;
    //
    private AudioSource audio;

    void Awake()
    {
        root.SetActive(false);
        if (audio == null)
        {
            audio = gameObject.AddComponent<AudioSource>();
            audio.clip = Utility.GetAudioClip(Define.Sound_UI_HeartBeat);
            audio.loop = true;
        }
        //
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_SHOW_BLOODWARNING, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);
    }

    void OnDestroy()
    {
        CEventSystem.Instance.UnregisterEventHandle(GAME_EVENT_ID.GE_SHOW_BLOODWARNING, HandlerEvents);
        CEventSystem.Instance.UnregisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_SHOW_BLOODWARNING)
        {
            if (vParam.Count == 0)
            {
                return;
            }
            // vParam[0] is read as the health fraction.
            float percent = System.Convert.ToSingle(vParam[0]);
            if (percent < limitShowPercent)
            {
                if (!startShowing)
                {
                    startShowing = true;
                    root.SetActive(true);
                    // Starting at 0 means alpha is already below the lower bound, so the first
                    // step flips direction and climbs.
                    currAlpha = 0f;
                }
                // Lower health gives a stronger base. For example, 0.15 gives 1 - 0.15 / 0.3 =
                // 0.5, so alpha swings about 0.4 to 0.6; a fraction of 0 gives 1.0.
                baseAlpha = 1 - percent / limitShowPercent;
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else
            {
                startShowing = false;
                root.SetActive(false);
                audio.Pause();
            }
        }
        else if (gameEventId == GAME_EVENT_ID.GE_GAME_OVER)
        {
            startShowing = false;
            root.SetActive(false);
            audio.clip = null;
        }
    }

    void FixedUpdate()
    {
        if (startShowing)
        {
            if (currAlpha >= baseAlpha + rangeAlpha && !turnedAtTop)
            {
                // turn down at the top
                deltaAlpha = -deltaAlpha;
                turnedAtTop = true;
                turnedAtBottom = false;
            }
            else if (currAlpha <= baseAlpha - rangeAlpha && !turnedAtBottom)
            {
                // turn up at the bottom
                deltaAlpha = -deltaAlpha;
                turnedAtTop = false;
                turnedAtBottom = true;
            }
            //
            currAlpha += deltaAlpha;
            //
            foreach (UISprite item in pics)
            {
                item.alpha = currAlpha;
            }
        }
    }
}
