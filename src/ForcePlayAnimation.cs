/*
 * Each frame, advances every AnimationState under this object by real elapsed time measured with
 * Time.realtimeSinceStartup. The animations therefore move on even when Time.timeScale is zero.
 */
using UnityEngine;

public class ForcePlayAnimation : MonoBehaviour {

    Animation[] allAnim;
    float lastTime;

	// Use this for initialization
	void Start () {
        // Animations are collected once here, so any added later are not driven.
        allAnim = gameObject.GetComponentsInChildren<Animation>();
        lastTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
        foreach (var item in allAnim)
        {
            foreach (AnimationState state in item)
            {
                state.time += Time.realtimeSinceStartup - lastTime;
            }
        }
        lastTime = Time.realtimeSinceStartup;
	}
}
