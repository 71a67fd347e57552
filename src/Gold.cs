using UnityEngine;

/// <summary>
/// A coin worth goldNum, picked up by the hero: when the current hero comes near it, its gold goes
/// into the level's temporary bag. Until then it is one of the level's bonuses (BonusSystem).
/// </summary>
public class Gold : MonoBehaviour
{
    const float PickUpDistance = 2f;

    public int goldNum;

    void Start()
    {
        BonusSystem.Instance.AddBonus(gameObject);
    }

    void Update()
    {
        if (PlayerManager.Instance.GetPlayerNear(transform.position, PickUpDistance) != null)
        {
            TempBagSystem.Instance.Gold += goldNum;
            CombatEffects.Instance.ShowHudText(string.Format(Utility.I18NText("Hud_Gold"), goldNum), Color.yellow);
            Destroy(gameObject);
        }
    }
}
