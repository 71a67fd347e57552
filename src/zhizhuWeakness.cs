/*
 * While any live puppet owned by this monster exists, heals the monster by 60 HP about once per
 * second and keeps its first renderer tinted red. Once the puppets are gone, it restores white and
 * removes itself. Start also queues an AI command built from the monster.
 */
using UnityEngine;

public class ZhiZhuWeakness : MonoBehaviour {

    Monster zhizhu;

    Renderer mainRenderer;

    private float timeAccumulate = 0f;

    private float recoverSpeed = 60f;

    // Use this for initialization
    void Start () {
        zhizhu = gameObject.GetComponent<Monster>();

        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        // The first renderer found is treated as the main one, so at least one renderer must
        // exist. Renderer.material gives that renderer its own material instance, so the tint does
        // not spread to other objects.
        mainRenderer = renderers[0];
        mainRenderer.material.SetColor("_OrginalColor", Color.red);

        Weakness weakness = new Weakness(zhizhu);
        zhizhu.aiManager.AddNewCmd(weakness);
	}
	
	// Update is called once per frame
	void Update () {
        System.Collections.Generic.List<Monster> puppets = MonsterGenerator.Instance.getPuppets(zhizhu);
        timeAccumulate += TimeSystem.Instance.GetDeltaTime();

        if (puppets.Count > 0)
        {
            if (timeAccumulate > 1f)
            {
                // Resetting to zero drops any excess time, so heals come slightly more than a
                // second apart.
                timeAccumulate = 0f;
                zhizhu.AddHp(recoverSpeed);
            }
        }
        else
        {
            mainRenderer.material.SetColor("_OrginalColor", Color.white);
            // Only this component is destroyed; the monster itself keeps running.
            Destroy(this);
        }
	}
}
