/*
 * Restarts the info panel's position tween each time the panel is enabled, and ExitWindow simply
 * deactivates it.
 */
using UnityEngine;

public class UI_GameInfo : MonoBehaviour 
{
    public TweenPosition tpInfo;

    void OnEnable()
    {
        ResetTweenPosition();
    }

    void ResetTweenPosition()
    {
        tpInfo.Reset();
        tpInfo.enabled = true;
    }

    public void ExitWindow()
    {
        this.gameObject.SetActive(false);
    }
}
