/*
 * Pickup point that grants one random buff. A timer in Update arms it after more than 30 seconds
 * and shows the effect. When the current player touches the trigger, the pickup disarms, replaces
 * the player's buffs with one of three ids and pushes a message carrying that buff's configured
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffPool : MonoBehaviour {
    private const float buffTime = 30f;
    public GameObject effect;

    private bool buffReady = false;
    private List<int> allBuff = new List<int>();
    /// <summary>
    /// Starting at buffTime means the first Update with a positive delta arms the pickup at once.
    /// </summary>
    private float accumulateTime = buffTime;

    // Use this for initialization
    void Start()
    {
        effect.SetActive(false);
        allBuff.Add(200);
        allBuff.Add(201);
        allBuff.Add(202);
    }

    // Update is called once per frame
    void Update()
    {
        if (buffReady)
            return;

        // The timer is frozen while the pickup is armed and was reset to zero on arming, so the
        // next 30 seconds only start counting after a pickup.
        accumulateTime += TimeSystem.Instance.GetDeltaTime();
        if (accumulateTime > buffTime)
        {
            effect.SetActive(true);
            buffReady = true;
            accumulateTime = 0f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null && other.gameObject == player.gameObject)
        {
            if (buffReady)
            {
                effect.SetActive(false);
                buffReady = false;

                ReleaseBuff();
            }
        }
    }

    private void ReleaseBuff()
    {
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null && allBuff.Count > 0)
        {
            // Clearing first leaves the player holding only the newly picked buff.
            player.buffManager.Clear();
            // Integer Random.Range excludes its upper bound, so each of the three ids is equally
            // likely.
            int buffIndex = UnityEngine.Random.Range(0, allBuff.Count);
            int buffId = allBuff[buffIndex];
            player.buffManager.AddBuff(buffId);
            showBuffMessage(buffId);
        }
    }

    private void showBuffMessage(int buffId)
    {
        DBC.COMMON_DBC buffDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_BUFF);
        DBC_BUFF_CFG buffCfg = buffDBC.Search_Index_EQU<DBC_BUFF_CFG>(buffId);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, buffCfg.buffName);
    }
}
