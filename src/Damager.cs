/*
 * Breakable prop whose pieces stay kinematic until an object on the player layer enters the
 * trigger. The pieces are then blown away from that object and the trigger turns itself off. Gold,
 * a red or blue ghost pickup and a hit sound are also spawned.
 */
using UnityEngine;

public class Damager : MonoBehaviour
{
    public Rigidbody[] allRigidbodys;
    public string audioName = "Common/Behit";

    // Use this for initialization
    void Start()
    {
        // Kinematic bodies ignore physics forces until the trigger releases them.
        enableRigidbody(false);
    }

    void enableRigidbody(bool enable)
    {
        foreach (var item in allRigidbodys)
        {
            item.isKinematic = !enable;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)ELayerMask.PLAYER)
        {
            enableRigidbody(true);

            foreach (var item in allRigidbodys)
            {
                // The direction runs from the entering object toward this prop, so every piece
                // gets the same 30-unit impulse pushing it away. LifeTime removes each piece after
                // 15 seconds.
                Vector3 dir = (this.transform.position - other.transform.position);
                dir.Normalize();
                dir *= 30f;
                item.AddForce(dir, ForceMode.Impulse);

                item.gameObject.AddComponent<LifeTime>().MaxLifeTime = 15f;
            }
            // Disabling the collider keeps the burst from firing a second time.
            this.collider.enabled = false;

            if (Utility.Probability(1f))
            {
                GameObject money = Utility.createGameObject("Model/Jinbi001");
                float y = Utility.getSceneHeight(this.transform.position.x, this.transform.position.z);
                money.transform.position = new Vector3(this.transform.position.x, y, this.transform.position.z);
                // Integer Random.Range excludes its maximum, so the gold amount is 5 to 9.
                Utility.addComponent<Gold>(money).goldNum = Random.Range(5, 10);
                Utility.addComponent<LifeTime>(money).MaxLifeTime = 30f;
            }

            // One boolean picks both the particle prefab and the RedGhost flag, keeping the visual
            // and the ghost type in agreement.
            bool ghostIsRed = Utility.Probability(0.5f);
            GameObject ghost = Utility.createGameObject(ghostIsRed ? "Particles/xueqiu" : "Particles/lanqiu");
            ghost.transform.position = this.transform.position + new Vector3(0f, 2f, 0f);
            Utility.addComponent<Ghost>(ghost).RedGhost = ghostIsRed;
            Utility.addComponent<LifeTime>(ghost).MaxLifeTime = 20f;

            // An AudioSource is added on demand so this.audio can play the clip below.
            if (this.audio == null)
            {
                this.gameObject.AddComponent<AudioSource>();
            }

            AudioClip clip = GameGoManager.Instance.GetAudioByName(audioName);
            // A missing clip logs a warning and skips playback; the pieces, gold and ghost have
            // already been created.
            if (clip == null)
            {
                LogManager.LogWarning("Can't found audio , name <" + audioName + ">");
                return;
            }
            if (clip != null)
            {
                this.audio.clip = clip;
            }
            this.audio.Play();
        }
    }
}
