using UnityEngine;

public class BillboardScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs for each rendering camera and copies the main camera's forward axis rather than aiming
    /// at its position. This keeps all billboards parallel.
    /// </summary>
    void OnWillRenderObject()
    {
        if (Camera.mainCamera != null)
        {
            gameObject.transform.rotation = Quaternion.LookRotation(-Camera.mainCamera.gameObject.transform.forward);
        }
    }
}
