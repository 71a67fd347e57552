/*
 * On collision with a layer 0 or layer 22 object, spawns random blood at the first contact point,
 * at most once every 0.2 seconds of Time.time per component.
 */
using UnityEngine;

public class GenerateBlood : MonoBehaviour
{
    float lastGenTime = 0;

    void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];

        GameObject go = contact.otherCollider.gameObject;
        if (!(go.layer == 0 || go.layer == 22))
        {
            // 只有地面和八卦墙是可以生成血迹的
            return;
        }
        if (Time.time - lastGenTime < 0.2f)
        {
            return;
        }
        lastGenTime = Time.time;
        Utility.generateRandomBlood(contact.point);
    }
}
