using UnityEngine;

/// <summary>
/// An orb picked up by the hero when it comes near: red restores RestoreRate of the hero's full
/// HP, blue of its full MP.
/// </summary>
public class Ghost : MonoBehaviour
{
    const float PickUpDistance = 2f;
    const float RestoreRate = 0.2f;

    public bool RedGhost;

    void Update()
    {
        Player player = PlayerManager.Instance.GetPlayerNear(transform.position, PickUpDistance);
        if (player == null)
            return;

        if (RedGhost)
        {
            float hp = player.MaxHp * RestoreRate;
            player.AddHp(hp);
            CombatEffects.Instance.ShowHudText(string.Format(Utility.I18NText("Hud_Hp"), Mathf.RoundToInt(hp)), Color.red);
        }
        else
        {
            float mp = player.MaxMp * RestoreRate;
            player.AddMp(mp);
            CombatEffects.Instance.ShowHudText(string.Format(Utility.I18NText("Hud_Mp"), Mathf.RoundToInt(mp)), Color.blue);
        }
        Destroy(gameObject);
    }
}
