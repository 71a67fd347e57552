/*
 * When a Monster's collider enters this trigger, swaps the shader on every material of the
 * monster's child renderers to Mobile/Diffuse. Renderers on an object named Model/shadowPlane are
 * skipped.
 */
using UnityEngine;

public class ChangeShader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        Monster monster = other.GetComponent<Monster>();
        if (monster != null)
        {    
            Renderer[] allRenderer = monster.gameObject.GetComponentsInChildren<Renderer>();
            foreach (var item in allRenderer)
            {
                if (item.gameObject.name == "Model/shadowPlane")
                {
                    continue;
                }
                // Renderer.materials returns per-renderer material instances, so the swap does not
                // touch shared materials used by other objects.
                foreach (var mtr in item.materials)
                {
                    mtr.shader = Shader.Find("Mobile/Diffuse");
                }
            }
        }
    }
}
