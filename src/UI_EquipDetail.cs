/*
 * Shows the detail popup for one piece of equipment, reached through the static Instance. When the
 * item is not equipped and the matching hero already wears an item in the same slot, the worn item
 * slides in beside it for comparison. ShowEquip sets the current item, runs UpdateUI, which calls
 * CheckCompare, and then sets the equip and set-stone buttons. Hide slides both panels off screen
 * and deactivates the popup when the slide ends.
 */
using UnityEngine;

public class UI_EquipDetail : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static UI_EquipDetail Instance;

    public GameObject Mask; // 为了避免断电击，缩小Window层级
    public UI_EquipDetailInfo equipInfoCurr; // 装备信息
    public UI_EquipDetailInfo equipInfoCompare;
    
    private Equipment equipComp; // 要对比的装备
    private PlayerAttribute pAttr; // 角色属性
    private GameBaseInfo infos; // 角色信息

    private Equipment equipCurr;
    /// <summary>
    /// Local positions: side-by-side layout targets, the start point of the compare panel's
    /// slide-in, and the off-screen targets used by Hide.
    /// </summary>
    private Vector3 right = new Vector3(200, 0, 0);
    private Vector3 left = new Vector3(-270, 0, 0);
    private Vector3 leftFrom = new Vector3(-1000, 0, 0);
    private Vector3 hideRight = new Vector3(1000, 0, 0);
    private Vector3 hideLeft = new Vector3(-1000, 0, 0);

    public UIButton btnEquipToRole;
    public UIButton btnAddStone;
    void Awake()
    {
        Instance = this;
    }

    public void Hide()
    {
        // The current panel slides right and the compare panel slides left over one second; the
        // popup is deactivated only when the current panel's tween finishes.
        TweenPosition tween = TweenPosition.Begin(equipInfoCurr.gameObject, 1, hideRight);
        // The final true makes the delegate a one-shot, so repeated Hide calls do not pile up
        // finish handlers.
        EventDelegate.Add(tween.onFinished, HideWhenFinish, true);
        TweenPosition.Begin(equipInfoCompare.gameObject, 1, hideLeft);
        Mask.SetActive(false);
    }
    public void HideWhenFinish()
    {
        this.gameObject.SetActive(false);
    }

    void StopAnims()
    {
        if (equipInfoCurr != null)
        {
            TweenPosition tc = equipInfoCurr.GetComponent<TweenPosition>();
            if (tc != null)
            {
                tc.enabled = false;
            }
        }
        if (equipInfoCompare != null)
        {
            TweenPosition tc = equipInfoCompare.GetComponent<TweenPosition>();
            if (tc != null)
            {
                tc.enabled = false;
            }
        }
    }
    void UpdateUI()
    {
        //disable window
        Mask.SetActive(true);

        // Stops any running slide so the positions set below are not overwritten by an older
        // tween.
        StopAnims();
        //find compare equip
        bool show = CheckCompare();
        if (show)
        {
            // Comparison layout: the current item sits on the right while the compare panel moves
            // from x = -1000 to x = -270 in half a second.
            equipInfoCurr.transform.localPosition = right;
            equipInfoCurr.UpdateUI(ref equipCurr);
            //move out
            equipInfoCompare.transform.localPosition = leftFrom;
            equipInfoCompare.gameObject.SetActive(true);
            TweenPosition.Begin(equipInfoCompare.gameObject, 0.5f, left);
            equipInfoCompare.UpdateUI(ref equipComp);
        }
        else
        {
            // No comparison: the current item is centred and the compare panel is hidden.
            equipInfoCurr.transform.localPosition = Vector3.zero;
            equipInfoCurr.UpdateUI(ref equipCurr);
            equipInfoCompare.gameObject.SetActive(false);
        }
    }

    bool CheckCompare()
    {
        bool ret = false;
        // Only unequipped items are compared; for worn items the equip button is hidden instead.
        if (!equipCurr.IsEquiped)
        {
            infos = GameInfoManager.Instance.Infos;
            switch (equipCurr.EnableRoleType)
            {
                case PlayerType.WARRIOR: pAttr = infos.W_Attribute; break;
                case PlayerType.WIZARD: pAttr = infos.Wi_Attribute; break;
                case PlayerType.SUMMONER: pAttr = infos.S_Attribute; break;
                case PlayerType.BOXER: pAttr = infos.B_Attribute; break;
                // Items any hero can use are compared against the hero open in UI_RoleView, and
                // only while that view is enabled.
                case PlayerType.ANY_ONE :
                    if (UI_RoleView.Instance != null && UI_RoleView.Instance.IsEnable())
                    {
                        pAttr = UI_RoleView.Instance.pAttr;
                    }
                    break;
            }

            // pAttr is a field, so when no case above assigns it, the value from an earlier call
            // is used.
            if (pAttr != null)
            {
                switch (equipCurr.IType)
                {
                    case ItemType.Clothes: if (pAttr.Clothes != null) { ret = true; equipComp = pAttr.Clothes; } break;
                    case ItemType.Weapon: if (pAttr.Weapon != null) { ret = true; equipComp = pAttr.Weapon; } break;
                    case ItemType.Necklace: if (pAttr.Necklace != null) { ret = true; equipComp = pAttr.Necklace; } break;
                    case ItemType.Ring: if (pAttr.Ring != null) { ret = true; equipComp = pAttr.Ring; } break;
                }
                // to equip self
                if (ret && equipComp.Guid == equipCurr.Guid)
                {
                    ret = false;
                    equipComp = null;
                }
            }
        }
        else
        {
            ToggleBtn(btnEquipToRole, false);
        }
        return ret;
    }

    public void ShowEquip(ref Equipment orgEquip)
    {
        // A null item logs a warning and leaves the popup unchanged.
        if (orgEquip == null)
        {
            LogManager.LogWarning("UI_EquipDetail.UpdateInfo装备数据为空！");
            return;
        }
        equipCurr = orgEquip;
        UpdateUI();
        // Equip is offered only for unworn items, and set stone only when the item has at least
        // one slot.
        ToggleBtn(btnEquipToRole, !orgEquip.IsEquiped);
        ToggleBtn(btnAddStone, orgEquip.GetSlotNum() > 0);
    }
    public void ShowEquipWithoutBtn(ref Equipment orgEquip)
    {
        // Used where actions are not allowed: both buttons are hidden whatever the item is.
        equipCurr = orgEquip;
        UpdateUI();
        btnEquipToRole.gameObject.SetActive(false);
        btnAddStone.gameObject.SetActive(false);
    }
    void ToggleBtn(UIButton btn, bool enable)
    {
        btn.gameObject.SetActive(enable);
        btn.enabled = enable;
        UISprite sprite = btn.gameObject.GetComponent<UISprite>();
        // Disabled buttons are drawn black and enabled ones white, alongside the active and
        // enabled flags.
        sprite.color = enable ? Color.white : Color.black;
    }
}
