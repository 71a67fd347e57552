/*
 * Once StartTime has passed, slides the BoxCollider's center back and forth along local z between
 * 0 and MaxDistance at Speed. The collider is disabled after ColliderMaxTime.
 */
using UnityEngine;

public class ColliderMovePingPong : MonoBehaviour {

    public float MaxDistance = 2f;
    public float Speed = 1f;
    public float StartTime = 0f;    //对话触发的时间，准备向对话触发后一秒钟。所以随着每个对话的时间不断延长。
    public float ColliderMaxTime = 3f;  //这个Collider的最大存活时间。防止对话中玩家不遇到拦截而导致的错误。

    private BoxCollider boxCollider;
    private float elapsedTime = 0;
    private float currSpeed;

    // Use this for initialization
	void Start () {
        boxCollider = gameObject.GetComponent<BoxCollider>();
        boxCollider.enabled = true;
        currSpeed = Speed;
	}
	
	// Update is called once per frame
	void Update () {
        if (elapsedTime > StartTime)
        {
            // Direction flips only after the center has crossed a bound, so it can overshoot by
            // one frame's step. With Speed 1 and MaxDistance 2, each leg lasts about 2 seconds.
            if (boxCollider.center.z > MaxDistance)
            {
                currSpeed = -Speed;
            }
            else if (boxCollider.center.z < 0)
            {
                currSpeed = Speed;
            }

            Vector3 newCenter = new Vector3(boxCollider.center.x, boxCollider.center.y, boxCollider.center.z + currSpeed * TimeSystem.Instance.GetDeltaTime(true));
            boxCollider.center = newCenter;
        }
        // Advanced after the move, so movement begins one frame after elapsedTime exceeds StartTime.
        elapsedTime += TimeSystem.Instance.GetDeltaTime(true);
        // After the collider is disabled the center keeps moving; only collisions stop.
        if (elapsedTime > ColliderMaxTime)
        {
            boxCollider.enabled = false;
        }
	}
}
