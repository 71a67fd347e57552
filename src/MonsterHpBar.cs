using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster's HP bar over its head: a copy of UIManager's MonsterHp template that follows the
/// monster, shown from its first hit until it falls.
/// </summary>
public class MonsterHpBar : MonoBehaviour
{
    static List<MonsterHpBar> bars = new List<MonsterHpBar>();

    public UISprite bar;
    public UILabel num;
    public Monster Target;

    /// <summary>
    /// The monster's bar, made on its first call.
    /// </summary>
    public static void Show(Monster monster)
    {
        foreach (MonsterHpBar b in bars)
        {
            if (b.Target == monster)
                return;
        }
        if (monster.IsDead())
            return;

        GameObject template = UIManager.Instance.GetMonsterHPTemplate() as GameObject;
        GameObject go = Object.Instantiate(template) as GameObject;
        go.name = template.name;
        go.transform.parent = template.transform.parent;
        MonsterHpBar hpBar = go.GetComponent<MonsterHpBar>();
        hpBar.Target = monster;
        go.AddComponent<UIFollowTarget>().target = monster.transform;
        go.SetActive(true);
        hpBar.Refresh();
    }

    void Awake()
    {
        bars.Add(this);
    }

    void OnDestroy()
    {
        bars.Remove(this);
    }

    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (Target == null || Target.IsDead())
        {
            Destroy(gameObject);
            return;
        }
        bar.fillAmount = Target.MaxHp > 0f ? Target.CurrentHP / Target.MaxHp : 0f;
        num.text = Mathf.RoundToInt(Target.CurrentHP) + "/" + Mathf.RoundToInt(Target.MaxHp);
    }
}
