/*
 * Fills one equipment panel of the detail popup with the item's name, icon, base stats, extra
 * effects and stone slots. It also forwards the set-stone and equip actions to the other windows.
 * UpdateUI stores the item, which AddStone and EquipToRole then use.
 */
using UnityEngine;

public class UI_EquipDetailInfo : MonoBehaviour
{
    private Equipment equip
    {
        get;
        set;
    }
    public UILabel attrBase;
    public UILabel attrExtra;
    public UISprite itemIcon;
    public UILabel name;
    /// <summary>
    /// Both arrays are sized for five slots; items with more slots show only the first five.
    /// </summary>
    public UISprite[] slots = new UISprite[5];
    public UISprite[] stones = new UISprite[5];

    public void Hide()
    {
        UI_EquipDetail.Instance.Hide();
    }
    public void AddStone()
    {
        // Opens the set-stone window only for items that have slots; otherwise a message is shown.
        if (equip.Stones.Length > 0)
        {
            // The popup is hidden before the set-stone window opens and receives the item.
            Hide();
            UIManager.ShowSetStone();
            UI_SetStone.Instance.SetEquip(equip);
            Utility.FinishGuide(GuideType.SetStoneOpenWindow);
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_049"));
        }
    }

    public void EquipToRole()
    {
        // Equipping goes through the bag window, so it works only while that window is active.
        if (UI_Bag.Instance != null && UI_Bag.Instance.gameObject.activeSelf)
        {
            UI_Bag.Instance.EquipToRole();
            Hide();
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_050"));
        }
    }

    public void UpdateUI(ref Equipment equipSrc)
    {
        if (equipSrc == null)
        {
            return;
        }
        equip = equipSrc;
        itemIcon.spriteName = equip.EquipCfg.iconName;
        name.text = equip.ColorName();
        //Base
        attrBase.text = Utility.I18NText("UI_068") + "\n";
        //Extra
        attrExtra.text = Utility.I18NText("UI_108") + "\n";
        // Each stat line appears only when its value is above zero. Rates show two decimals, and
        // attack shows as a min-max range gated on AttackMax.
        if (equip.Hp > 0) attrBase.text += Utility.I18NText("UI_069") + ": " + equip.Hp + "\n";
        if (equip.Mp > 0) attrBase.text += Utility.I18NText("UI_076") + ": " + equip.Mp + "\n";
        if (equip.CriHitRate > 0) attrBase.text += Utility.I18NText("UI_070") + ": " + equip.CriHitRate.ToString("0.00") + "\n";
        if (equip.MissRate > 0) attrBase.text += Utility.I18NText("UI_075") + ": " + equip.MissRate.ToString("0.00") + "\n";
        if (equip.AttackMax > 0) attrBase.text += Utility.I18NText("UI_109") + ": " + equip.AttackMin + "-" + equip.AttackMax + "\n";
        if (equip.Defence > 0) attrBase.text += Utility.I18NText("UI_110") + ": " + equip.Defence + "\n";
        if (equip.HitRate > 0) attrBase.text += Utility.I18NText("UI_072") + ": " + equip.HitRate.ToString("0.00") + "\n";

        if (equip.Stun > 0) attrExtra.text += Utility.I18NText("UI_111") + ": " + equip.Stun + "\n";
        if (equip.Fear > 0) attrExtra.text += Utility.I18NText("UI_112") + ": " + equip.Fear + "\n";
        if (equip.Slow > 0) attrExtra.text += Utility.I18NText("UI_115") + ": " + equip.Slow + "\n";
        if (equip.Burning > 0) attrExtra.text += Utility.I18NText("UI_113") + ": " + equip.Burning + "\n";
        if (equip.BrokenBody > 0) attrExtra.text += Utility.I18NText("UI_114") + ": " + equip.BrokenBody + "%\n";
        //Stone
        int slotCount = equip.Stones.Length;
        // Slot frames show for i < Stones.Length, and a stone sprite only where that slot holds a
        // stone; e.g. 3 slots with a stone in slot 0 show three frames and one stone.
        for (int i = 0; i < 5; i++)
        {
            slots[i].gameObject.SetActive(i < slotCount);
            if (i < slotCount && equip.Stones[i] != null)
            {
                stones[i].spriteName = equip.Stones[i].CFG.spriteName;
                stones[i].gameObject.SetActive(true);
            }
            else
            {
                stones[i].gameObject.SetActive(false);
            }
        }

        // Once the SetStoneSelectItem guide step is done, opening a detail panel requests the next
        // step, SetStoneOpenWindow.
        if (Utility.IsFinishGuide(GuideType.SetStoneSelectItem))
        {
            Utility.NeedGuide(GuideType.SetStoneOpenWindow);
        }
    }
}
