using UnityEngine;

public class FollowPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
    void Update()
    {
        // Places this object above the player by the height of the player collider's bounds. The
        // player must have a collider.
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null)
        {
            Collider col = player.gameObject.collider;
            Vector3 abovePlayer = player.transform.position;
            abovePlayer.y += col.bounds.size.y;
            transform.position = abovePlayer;
        }
	}
}
