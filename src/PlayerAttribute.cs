using UnityEngine;

/// <summary>
/// One hero's attributes: the base values of a new hero, the four worn items, and the totals
/// (base plus worn items with their stones) that UpdateEquips works out.
/// </summary>
public class PlayerAttribute
{
    public int Level = 1;

    // Base values of the hero
    public int BaseHp;
    public int BaseMp;
    public int BaseAttackMin;
    public int BaseAttackMax;
    public int BaseDefence;
    public float BaseCriHitRate;
    public float BaseHitRate;
    public float BaseMissRate;

    // Worn items
    public Equipment Weapon;
    public Equipment Clothes;
    public Equipment Necklace;
    public Equipment Ring;

    // Totals: base + worn items
    public int Hp;
    public int Mp;
    public int AttackMin;
    public int AttackMax;
    public int Defence;
    public float CriHitRate;
    public float HitRate;
    public float MissRate;
    public int Stun;
    public int Fear;
    public int Slow;
    public int Burning;
    public int BrokenBody;

    public PlayerAttribute()
    {
    }

    public void AsNewWarrior()
    {
        SetBase(500, 100, 20, 30, 20, 0.05f, 0.90f, 0.05f);
    }

    public void AsNewWizard()
    {
        SetBase(350, 300, 25, 40, 10, 0.08f, 0.90f, 0.03f);
    }

    public void AsNewSummoner()
    {
        SetBase(400, 250, 18, 30, 12, 0.05f, 0.90f, 0.04f);
    }

    public void AsNewBoxer()
    {
        SetBase(450, 150, 22, 34, 16, 0.10f, 0.92f, 0.08f);
    }

    void SetBase(int hp, int mp, int attackMin, int attackMax, int defence, float cri, float hit, float miss)
    {
        Level = 1;
        BaseHp = hp;
        BaseMp = mp;
        BaseAttackMin = attackMin;
        BaseAttackMax = attackMax;
        BaseDefence = defence;
        BaseCriHitRate = cri;
        BaseHitRate = hit;
        BaseMissRate = miss;
        Weapon = null;
        Clothes = null;
        Necklace = null;
        Ring = null;
        UpdateEquips();
    }

    /// <summary>
    /// Puts the item into the slot of its type (replacing what was there) and works out the
    /// totals again. The bag's equipped flags are the caller's business.
    /// </summary>
    public void ChangeEquip(Equipment equip)
    {
        if (equip == null)
        {
            return;
        }
        switch (equip.IType)
        {
            case ItemType.Weapon: Weapon = equip; break;
            case ItemType.Clothes: Clothes = equip; break;
            case ItemType.Necklace: Necklace = equip; break;
            case ItemType.Ring: Ring = equip; break;
        }
        UpdateEquips();
    }

    /// <summary>
    /// The item worn in the slot of that type, or null.
    /// </summary>
    public Equipment GetEquip(ItemType type)
    {
        switch (type)
        {
            case ItemType.Weapon: return Weapon;
            case ItemType.Clothes: return Clothes;
            case ItemType.Necklace: return Necklace;
            case ItemType.Ring: return Ring;
        }
        return null;
    }

    public void UpdateEquips()
    {
        Hp = BaseHp;
        Mp = BaseMp;
        AttackMin = BaseAttackMin;
        AttackMax = BaseAttackMax;
        Defence = BaseDefence;
        CriHitRate = BaseCriHitRate;
        HitRate = BaseHitRate;
        MissRate = BaseMissRate;
        Stun = 0;
        Fear = 0;
        Slow = 0;
        Burning = 0;
        BrokenBody = 0;
        AddEquip(Weapon);
        AddEquip(Clothes);
        AddEquip(Necklace);
        AddEquip(Ring);
    }

    void AddEquip(Equipment e)
    {
        if (e == null)
        {
            return;
        }
        Hp += e.Hp;
        Mp += e.Mp;
        AttackMin += e.GetPhyAttackMin();
        AttackMax += e.GetPhyAttackMax();
        Defence += e.GetPhyDefence();
        CriHitRate += e.CriHitRate;
        HitRate += e.HitRate;
        MissRate += e.MissRate;
        Stun += e.Stun;
        Fear += e.Fear;
        Slow += e.Slow;
        Burning += e.Burning;
        BrokenBody += e.BrokenBody;
    }
}
