using UnityEngine;

/// <summary>
/// What a hit on a monster shows: its HP bar, a damage number over it, and, for the hero's hits,
/// the limbs its weapon takes off (the head with the killing blow). Also the floating texts of
/// the shared HUD text (pick-ups).
/// </summary>
public class CombatEffects
{
    const float DamageNumTime = 1f;
    const float HudTextStay = 1f;

    public static readonly CombatEffects Instance = new CombatEffects();
    private CombatEffects()
    {
    }

    /// <summary>
    /// A monster lost hpLost by a hit of attacker.
    /// </summary>
    public void OnMonsterHit(Monster monster, Character attacker, float hpLost)
    {
        if (UIManager.Instance != null)
        {
            MonsterHpBar.Show(monster);
            if (hpLost > 0f)
                ShowDamageNum(monster, Mathf.RoundToInt(hpLost));
        }

        BrokenBody body = monster.GetComponent<BrokenBody>();
        if (body == null || !(attacker is Player))
            return;

        if (!monster.IsDead())
        {
            body.BrokenByHp(monster.CurrentHP / monster.MaxHp, monster.Level);
        }
        else if (PlayerManager.Instance.IsRandomWeaponBrokenBody(monster.Level))
        {
            body.BrokenHead();
        }
    }

    /// <summary>
    /// The dying monster's severed parts and baked body start to dissolve.
    /// </summary>
    public void OnMonsterDie(Monster monster)
    {
        BrokenBody body = monster.GetComponent<BrokenBody>();
        if (body != null)
            body.Dissolve();
    }

    /// <summary>
    /// The monster's object goes: its severed parts and baked body go with it.
    /// </summary>
    public void OnMonsterRemoved(Monster monster)
    {
        BrokenBody body = monster.GetComponent<BrokenBody>();
        if (body != null)
            body.Destroy();
    }

    /// <summary>
    /// A copy of the damage number template over the monster, gone after DamageNumTime.
    /// </summary>
    void ShowDamageNum(Monster monster, int damage)
    {
        GameObject template = UIManager.Instance.GetDamageNumTemplate() as GameObject;
        GameObject go = Object.Instantiate(template) as GameObject;
        go.name = template.name;
        go.transform.parent = template.transform.parent;
        go.transform.position = monster.transform.position + new Vector3(0f, monster.GetHeight(), 0f);
        go.SetActive(true);
        go.GetComponentInChildren<UILabel>().text = "-" + damage;
        Utility.addComponent<LifeTime>(go).MaxLifeTime = DamageNumTime;
    }

    /// <summary>
    /// A floating text of the shared HUD text, such as a pick-up's "+7 Gold".
    /// </summary>
    public void ShowHudText(string text, Color color)
    {
        if (UIManager.Instance == null)
            return;
        HUDText hud = UIManager.Instance.GetHudText().GetComponent<HUDText>();
        hud.Add(text, color, HudTextStay);
    }
}
