using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game screen's touch pad, which NGUI sends OnPress and OnDrag: a finger down pushes
/// GE_FINGER_DOWN (its screen position), moving it GE_START_MOVE (the direction from where it went
/// down; up on the screen is forward in the level) and walks the current hero that way, lifting it
/// pushes GE_FINGER_UP and stops the hero. A quick flick makes the hero roll that way.
/// </summary>
public class UI_TouchMove : MonoBehaviour
{
    const float DeadZone = 10f;             // pixels the finger must move before the hero walks
    const float FlickTime = 0.25f;          // seconds
    const float FlickDistance = 60f;        // pixels

    bool pressed = false;
    float pressTime;
    float dragX;
    float dragY;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            pressed = true;
            pressTime = Time.realtimeSinceStartup;
            dragX = 0f;
            dragY = 0f;
            Vector2 pos = UICamera.lastTouchPosition;
            PushVector(GAME_EVENT_ID.GE_FINGER_DOWN, pos.x, pos.y);
        }
        else
        {
            Release();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!pressed)
            return;

        dragX += delta.x;
        dragY += delta.y;
        Vector2 dir = new Vector2(dragX, dragY);
        if (dir.magnitude < DeadZone)
            return;

        dir.Normalize();
        PushVector(GAME_EVENT_ID.GE_START_MOVE, dir.x, dir.y);
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null)
        {
            player.Walk(new Vector3(dir.x, 0f, dir.y));
        }
    }

    void OnDisable()
    {
        Release();
    }

    void Release()
    {
        if (!pressed)
            return;

        pressed = false;
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null)
        {
            player.Walk(Vector3.zero);
            Vector2 drag = new Vector2(dragX, dragY);
            if (Time.realtimeSinceStartup - pressTime <= FlickTime && drag.magnitude >= FlickDistance)
            {
                player.Roll(new Vector3(dragX, 0f, dragY));
            }
        }
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINGER_UP);
    }

    void PushVector(GAME_EVENT_ID eventId, float x, float y)
    {
        List<string> vParam = new List<string>();
        vParam.Add(x.ToString());
        vParam.Add(y.ToString());
        CEventSystem.Instance.PushEvent(eventId, vParam);
    }
}
