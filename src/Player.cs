using UnityEngine;

/// <summary>
/// A hero. Each skill method casts that hero's skill.
/// </summary>
public class Player : Character
{
    public bool OutOfControl = false;

    public void faceBestMonster()
    {
    }

    public void WarriorAttack()
    {
    }

    public void WarriorChongZhuang()
    {
    }

    public void WarriorRotationAttack()
    {
    }

    public void WarriorParry()
    {
    }

    public void WizardAttackCommon()
    {
    }

    public void WizardAttackIcicle()
    {
    }

    public void WizardAttackLaser()
    {
    }

    public void WizardAttackThunder()
    {
    }

    public void SummonerAttack()
    {
    }

    public void SummonerPuppet()
    {
    }

    public void SummonerTrap()
    {
    }

    public void SummonerBetray()
    {
    }

    public void BoxerAttack()
    {
    }

    public void BoxerHengSao()
    {
    }

    public void BoxerKuaiQuan()
    {
    }

    public void BoxerZhenDi()
    {
    }
}
