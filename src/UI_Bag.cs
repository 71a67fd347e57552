/*
 * Keeps the bag screen in step with the game data: one grid row per unequipped item in the bag,
 * keyed by Guid, plus the stone counts, the rubbish box fill and the bottle counts. Refreshes run
 * on enable and on bag, stone and rubbish-box events. Clicking a row goes through
 * ToggleSelectedItem, which sets lastSelectedItem. The equip, detail, sell, stone and rubbish
 * buttons all read that selection, stop on a locked item, and usually open a message box that
 * calls a confirm method back on this gameObject by name. Start must run InitItemPanelPos before
 * ResetItemPanel can restore the list's scroll position.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Bag : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened bag owns it.
    /// </summary>
    public static UI_Bag Instance = null;

    /// <summary>
    /// Cached only in Start. On the first activation OnEnable runs before Start, so UpdateStones
    /// returns early then. UpdateItems reads GameInfoManager directly and still builds rows.
    /// </summary>
    private GameBaseInfo infos;

    /// <summary>
    /// Scroll position and clip offset captured in Start. ResetItemPanel writes them back to return
    /// the list to its start after bulk removals.
    /// </summary>
    private Vector3 itemPanelPos;
    private Vector2 itemClipOffset;
    //
    public UILabel hpStone1;
    public UILabel hpStone2;
    public UILabel hpStone3;
    public UILabel hpStone4;
    public UILabel hpStone5;
    public UILabel attackStone1;
    public UILabel attackStone2;
    public UILabel attackStone3;
    public UILabel attackStone4;
    public UILabel attackStone5;
    //
    public UIPanel itemPanel;
    public UIGrid itemParent;
    public GameObject ItemTemplate;
    public GameObject virtualItemBg;
    //
    private Dictionary<string, GameObject> oldItems = new Dictionary<string, GameObject>();
    /// <summary>
    /// The row the RubbishSelectItem guide highlights. It is chosen once and kept until
    /// ClearAllItems resets it, or until that row is destroyed and Unity's null check reports it as
    /// null.
    /// </summary>
    private GameObject guideItem;
    /// <summary>
    /// The row toggled most recently. It stays set after Toggle turns it off, so IsSelectedItem
    /// also checks IsSelected.
    /// </summary>
    private UI_ItemDetail lastSelectedItem = null;
    //rubbish box
    public UISprite RBoxNum;
    public UISprite RBoxFull;
    //btns
    public UIButton rubbishBtn;
    public UIButton btnEquip;
    /// <summary>
    /// Label caches, filled lazily by ToggleButtonEnable on first use.
    /// </summary>
    private UILabel lblEquip;
    public UIButton btnDetail;
    private UILabel lblDetail;
    public UIButton btnSell;
    private UILabel lblSell;
    public UIButton btnAddStone; //set stone
    private UILabel lblAddStone;
    public UILabel redNum;
    public UILabel blueNum;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Captured before any refresh, so the saved values are the panel's starting scroll state.
        InitItemPanelPos();

        infos = GameInfoManager.Instance.Infos;
        UpdateUI();

        // Handlers are registered here, in Start, so registration happens once and not on every
        // enable.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_UPDATE_BAG, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_UPDATE_STONE, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE, HandlerEvents);
    }

    void OnEnable()
    {
        // Every row is destroyed and guideItem is cleared before the rebuild, so reopening the bag
        // shows fresh rows with the item buttons disabled. UpdateItems then recreates a row for
        // every unequipped item.
        ClearAllItems();
        UpdateUI();
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        switch (gameEventId)
        {
            case GAME_EVENT_ID.GE_UPDATE_BAG:
                UpdateItems();
                // Guides run after UpdateItems because they read oldItems and guideItem.
                UpdateGuides(); //item updated, it is OK to add and show
                break;

            case GAME_EVENT_ID.GE_UPDATE_STONE:
                UpdateStones();
                break;

            case GAME_EVENT_ID.GE_RUBBISH_BOX_UPDATE:
                UpdateRubbishBox();
                break;

            default:
                break;
        }
    }

    private void UpdateGuides()
    {
        // Guide rows get a target only after the SetStoneGen guide is done, at least one row
        // exists, a guide row was picked, and that row is not locked.
        if (Utility.IsFinishGuide(GuideType.SetStoneGen) && oldItems.Count > 0 && guideItem != null)
        {
            UI_ItemDetail item = guideItem.GetComponent<UI_ItemDetail>();
            if (item != null)
            {
                if (!item.isLocked)
                {
                    // NeedGuide's result decides whether any child UI_Guide for RubbishSelectItem
                    // is pointed at guideItem.
                    bool need = Utility.NeedGuide(GuideType.RubbishSelectItem);
                    if (need)
                    {
                        UI_Guide[] tmpGuides = gameObject.GetComponentsInChildren<UI_Guide>();
                        foreach (UI_Guide tmpGuide in tmpGuides)
                        {
                            if (tmpGuide.GuideID == GuideType.RubbishSelectItem)
                            {
                                tmpGuide.HightLightUI = guideItem;
                            }
                        }
                    }
                }
            }
        }

        //rubbish can be combined
        if (Utility.IsFinishGuide(GuideType.RubbishThrow)
            && RubbishBoxSystem.Instance.GetWhiteNum() > Define.CombineRubbishMinNum)
        {
            // The return value is discarded. The call is made once the throw guide is done and the
            // white rubbish count is strictly above the combine minimum.
            Utility.NeedGuide(GuideType.RubbishOpen);
        }

        // Stones[0] is the count shown in attackStone1, and the comparison is strict: a count
        // equal to CombineStoneMinNum does not trigger the guide.
        if (Utility.IsFinishGuide(GuideType.SetStoneGen) && GameInfoManager.Instance.Infos.Stones[0] > Define.CombineStoneMinNum)
        {
            Utility.NeedGuide(GuideType.CombStoneOpen);
        }
    }

    private void UpdateUI()
    {
        // The four refreshes are independent; only UpdateStones depends on infos having been
        // cached.
        UpdateStones();
        UpdateItems();
        UpdateRubbishBox();
        UpdateBottles();
    }

    void InitItemPanelPos()
    {
        itemPanelPos = itemPanel.transform.localPosition;
        itemClipOffset = itemPanel.clipOffset;
    }

    void ResetItemPanel()
    {
        // Grid repositioning happens first, then the saved transform and clip offset snap the
        // scroll view back to the top.
        RefreshItems();
        itemPanel.transform.localPosition = itemPanelPos;
        itemPanel.clipOffset = itemClipOffset;
    }

    //
    public void UpdateStones()
    {
        // Null until Start has cached the info, for example during the first OnEnable.
        if (infos == null)
        {
            return;
        }
        attackStone1.text = infos.Stones[0].ToString();
        attackStone2.text = infos.Stones[1].ToString();
        attackStone3.text = infos.Stones[2].ToString();
        attackStone4.text = infos.Stones[3].ToString();
        attackStone5.text = infos.Stones[4].ToString();

        hpStone1.text = infos.Stones[5].ToString();
        hpStone2.text = infos.Stones[6].ToString();
        hpStone3.text = infos.Stones[7].ToString();
        hpStone4.text = infos.Stones[8].ToString();
        hpStone5.text = infos.Stones[9].ToString();
    }
    //
    private void UpdateItems()
    {
        // Collects the Guid of every unequipped item in the bag. Any key in oldItems missing from
        // it belongs to a row that is destroyed below.
        List<string> newGuids = new List<string>();
        foreach (Equipment equip in GameInfoManager.Instance.Bags.Items.Values)
        {
            if (equip != null && equip.IsEquiped)
            {
                continue;
            }
            //
            if (!oldItems.ContainsKey(equip.Guid))
            { //new items
                GameObject row = (GameObject)Instantiate(ItemTemplate);
                // Row name is quality index, item type number and Guid joined by dots. Because the
                // grid sorts by name, a Blue item of type 3 becomes "13.3.<guid>" and sorts before
                // a White "14..." row; Purple ("10") comes first.
                row.name = GetQualityIndex(equip.Quality) + "." + ((int)equip.IType) + "." + equip.Guid;
                row.transform.parent = itemParent.transform;
                row.transform.localPosition = Vector3.zero;
                row.transform.localScale = Vector3.one;
                row.SetActive(true);

                UI_ItemDetail detail = row.GetComponent<UI_ItemDetail>();
                detail.UpdateInfo(equip);

                oldItems.Add(equip.Guid, row);
            }//end of new
            newGuids.Add(equip.Guid);
        }//end of foreach
        //check removed
        List<string> removedKeys = new List<string>();
        foreach (string key in oldItems.Keys)
        {
            //check remove
            if (newGuids.Contains(key))
            {//still there
                continue;
            }
            //remove
            GameObject item = oldItems[key];
            // DestroyImmediate removes the row from itemParent at once, so the guide search and
            // Reposition below no longer count it; Destroy would wait until the end of the frame.
            DestroyImmediate(item);
            removedKeys.Add(key);
        }
        foreach (string key in removedKeys)
        {
            oldItems.Remove(key);
        }
        //find the row the guide highlights
        if (guideItem == null)
        {
            // Gathers active rows and sorts them by name, the same way the grid does, so index 2
            // is the third row on screen. With two or fewer rows no guide item is chosen, and the
            // search repeats on the next update.
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < itemParent.transform.childCount; ++i)
            {
                Transform t = itemParent.transform.GetChild(i);
                if (t && NGUITools.GetActive(t.gameObject))
                {
                    list.Add(t);
                }
            }
            //sort
            list.Sort(new System.Comparison<Transform>(UIGrid.SortByName));
            if (list.Count > 2)
            {
                UI_ItemDetail detail = list[2].GetComponent<UI_ItemDetail>();
                if (detail != null)
                {
                    guideItem = list[2].gameObject;
                }
            }
        }
        UpdateVirtualLineBox();
        RefreshItems();
    }

    private string GetQualityIndex(EquipQuality equipQuality)
    {
        // "15" covers any quality not listed, so such rows sort after every named quality.
        string qualityIndex = "15";
        switch (equipQuality)
        {
            case EquipQuality.White:
                {
                    qualityIndex = "14";
                    break;
                }
            case EquipQuality.Blue:
                {
                    qualityIndex = "13";
                    break;
                }
            case EquipQuality.Yellow:
                {
                    qualityIndex = "12";
                    break;
                }
            case EquipQuality.DarkGold:
                {
                    qualityIndex = "11";
                    break;
                }
            case EquipQuality.Purple:
                {
                    qualityIndex = "10";
                    break;
                }
        }
        return qualityIndex;
    }

    void UpdateVirtualLineBox()
    {
        // Shown when the row count is even, for example 4 rows shown and 5 rows hidden.
        virtualItemBg.SetActive(oldItems.Count % 2 == 0);
    }

    void ClearAllItems()
    {
        foreach (GameObject go in oldItems.Values)
        {
            DestroyImmediate(go);
        }
        oldItems.Clear();
        guideItem = null;

        //disable detail btns
        DisableItemBtns();
    }

    void RefreshItems()
    {
        // With sorted set, Reposition orders children by name, which is what the quality-first row
        // names rely on.
        itemParent.sorted = true;
        itemParent.Reposition();
    }

    private void RemoveItem(string guid)
    {
        // Unknown Guids are ignored, so a second call for the same item does nothing.
        if (!oldItems.ContainsKey(guid))
        {
            return;
        }
        DestroyImmediate(oldItems[guid]);
        oldItems.Remove(guid);
        RefreshItems();
    }

    //select component
    public void ToggleSelectedItem(UI_ItemDetail itemDetail)
    {
        // Clicking the selected row again only flips its state and returns early without touching
        // the rubbish button. A different row turns the previous one off and becomes the new
        // selection.
        if (lastSelectedItem == itemDetail)
        {
            lastSelectedItem.Toggle();
            return;
        }
        else
        {
            //turn off last
            if (lastSelectedItem != null)
            {
                lastSelectedItem.TurnOff();
            }
            //current
            itemDetail.TurnOn();
            lastSelectedItem = itemDetail;
        }
        //selected one
        UpdateRubbishBtn();
    }

    //update item 
    public void UpdateSelectedItem()
    {
        if (IsSelectedItem())
        {
            // Refreshes the selected row from its own item data, but only when that row is
            // actually selected.
            lastSelectedItem.UpdateInfo();
        }
    }

    private bool IsSelectedItem()
    {
        return lastSelectedItem != null && lastSelectedItem.IsSelected();
    }

    private bool ItemNotLocked()
    {
        // For a locked item the row is asked to prompt for unlocking and false is returned, so
        // every caller aborts its action.
        if (lastSelectedItem != null && lastSelectedItem.itemInfo != null && lastSelectedItem.itemInfo.IsLocked)
        {
            lastSelectedItem.AskUnlock();
            return false;
        }
        return true;
    }

    public void ClearLastItem()
    {
        // Forgets the row without calling TurnOff. EquipToRole uses it after that row has already
        // been destroyed.
        lastSelectedItem = null;
        DisableItemBtns();
    }

    public void ResetLastItem()
    {
        // Turns the row off but keeps the reference. The sell-all and throw-all confirms read
        // lastSelectedItem.itemInfo right after this call.
        if (lastSelectedItem != null)
        {
            lastSelectedItem.TurnOff();
        }
        UpdateVirtualLineBox();
    }

    public void ReCheckLastItem()
    {
        if (lastSelectedItem != null)
        {
            lastSelectedItem.TurnOn();
        }
    }

    private void UpdateRubbishBtn()
    {
        // Enabled once any row has been selected, even if that row was later toggled off.
        rubbishBtn.isEnabled = lastSelectedItem != null;
    }

    private void UpdateRubbishBox()
    {
        // 1 to 4 boxes map to fills of 0.2 to 0.8. Five or more give a fill of 1.0 and show the
        // full sprite. Zero or less hides both sprites and returns before setting the fill.
        int curBoxNum = RubbishBoxSystem.Instance.GetMaxBoxNum();

        RBoxNum.gameObject.SetActive(curBoxNum > 0);
        RBoxFull.gameObject.SetActive(curBoxNum > 4);
        if (curBoxNum <= 0)
        {
            return;
        }
        switch (curBoxNum)
        {
            case 1:
                RBoxNum.fillAmount = 0.2f;
                break;
            case 2:
                RBoxNum.fillAmount = 0.4f;
                break;
            case 3:
                RBoxNum.fillAmount = 0.6f;
                break;
            case 4:
                RBoxNum.fillAmount = 0.8f;
                break;
            default:
                RBoxNum.fillAmount = 1.0f;
                break;
        }
    }

    //set btns alpha
    public void DisableItemBtns()
    {
        ToggleButtonEnable(false);
    }

    public void EnableItemBtns()
    {
        ToggleButtonEnable(true);
    }

    /// <summary>
    /// Each label is looked up once and cached. Enabled buttons show white text and disabled
    /// buttons grey text.
    /// </summary>
    private void ToggleButtonEnable(bool enable)
    {
        btnEquip.isEnabled = enable;
        if (lblEquip == null)
        {
            lblEquip = btnEquip.GetComponentInChildren<UILabel>();
        }
        lblEquip.color = enable ? Color.white : Color.gray;

        btnDetail.isEnabled = enable;
        if (lblDetail == null)
        {
            lblDetail = btnDetail.GetComponentInChildren<UILabel>();
        }
        lblDetail.color = enable ? Color.white : Color.gray;

        btnSell.isEnabled = enable;
        if (lblSell == null)
        {
            lblSell = btnSell.GetComponentInChildren<UILabel>();
        }
        lblSell.color = enable ? Color.white : Color.gray;

        btnAddStone.isEnabled = enable;
        if (lblAddStone == null)
        {
            lblAddStone = btnAddStone.GetComponentInChildren<UILabel>();
        }
        lblAddStone.color = enable ? Color.white : Color.gray;
    }

    public void ThrowToRubbishBox()
    {
        // With an unlocked selection, asks about this one item and offers throwing all items of
        // its quality. With no selection, opens the rubbish box instead.
        if (IsSelectedItem())
        {
            if (!ItemNotLocked())
            {
                return;
            }
            Umeng.Analytics.Event("RongLuEquip");
            //ask 
            Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
            // The last two arguments are the method names the box calls on this gameObject, so
            // they must keep matching ThrowToRubbishBoxConfirm and AskThrowAllToEquip.
            UI_MsgBox.Instance.ShowType4(Utility.I18NText("Msg_020"),
                string.Format(Utility.I18NText("Msg_021"), lastSelectedItem.itemInfo.Name),
                string.Format(Utility.I18NText("Msg_023"), Utility.I18NText(tmpEquip.Quality.ToString())),
                this.gameObject, "ThrowToRubbishBoxConfirm", "AskThrowAllToEquip");
            // The guide counts as done when the question is shown, before the player confirms.
            Utility.FinishGuide(GuideType.RubbishThrow);
        }
        else
        {
            Umeng.Analytics.Event("RongLu");
            UIManager.ShowRubbishBox();
            Utility.FinishGuide(GuideType.RubbishOpen);
        }
    }

    private void ThrowToRubbishBoxConfirm()
    {
        Umeng.Analytics.Event("ZhuanHua", ((Equipment)lastSelectedItem.itemInfo).Quality.ToString());
        // Re-checked because the selection can change while the message box is open.
        if (IsSelectedItem())
        {
            RubbishBoxSystem.Instance.RecvRubbish(lastSelectedItem.itemInfo as Equipment);
            ResetLastItem();
            AudioManager.PlaySoundUI(Define.Sound_UI_RubbishBox);
        }
    }

    public void AskThrowAllToEquip()
    {
        Umeng.Analytics.Event("ZhuanHuaAll", ((Equipment)lastSelectedItem.itemInfo).Quality.ToString());
        Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_024"),
                string.Format(Utility.I18NText("Msg_022"), Utility.I18NText(tmpEquip.Quality.ToString())),
                this.gameObject, "ThrowAllToEquipConfirm");
    }

    public void ThrowAllToEquipConfirm()
    {
        // The quality is read before ResetLastItem; the reference survives it, but the row is
        // turned off.
        Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
        EquipQuality qua = tmpEquip.Quality;
        ResetLastItem();
        ThrowAllEquipToRubbishBox(qua);
        // The list may shrink a lot here, so the panel is snapped back to its saved scroll
        // position.
        ResetItemPanel();
    }

    public void SellItem()
    {
        if (IsSelectedItem())
        {
            if (!ItemNotLocked())
            {
                return;
            }

            Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
            // Same two-callback box as the throw action: SellItemConfirm sells one item,
            // AskSellAllEquip offers selling all items of the selected item's quality.
            UI_MsgBox.Instance.ShowType4(Utility.I18NText("Msg_025"),
                 string.Format(Utility.I18NText("Msg_026"), Utility.I18NText(lastSelectedItem.itemInfo.Name)),
                 string.Format(Utility.I18NText("Msg_027"), Utility.I18NText(tmpEquip.Quality.ToString())),
                 this.gameObject, "SellItemConfirm", "AskSellAllEquip");
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_028"));
        }
    }

    private void SellItemConfirm()
    {
        if (IsSelectedItem())
        {
            Umeng.Analytics.Event("Sell", ((Equipment)lastSelectedItem.itemInfo).Quality.ToString());
            GameInfoManager.Instance.SellItem(lastSelectedItem.itemInfo);
            ResetLastItem();
            //
            AudioManager.PlaySoundUI(Define.Sound_UI_Sell);
        }
    }

    public void AskSellAllEquip()
    {
        Umeng.Analytics.Event("SellAll", ((Equipment)lastSelectedItem.itemInfo).Quality.ToString());
        Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_024"),
                string.Format(Utility.I18NText("Msg_029"), Utility.I18NText(tmpEquip.Quality.ToString())),
                this.gameObject, "SellAllEquipConfirm");
    }

    public void SellAllEquipConfirm()
    {
        Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
        EquipQuality qua = tmpEquip.Quality;
        ResetLastItem();
        // The quality was captured first, and the panel scroll is reset after the bulk sale.
        SellAllEquip(qua);        
        ResetItemPanel();
    }

    public void AddStone()
    {
        if (IsSelectedItem())
        {
            if (!ItemNotLocked())
            {
                return;
            }

            Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
            // Only items with stone slots open the stone window. Items without slots get a message
            // instead.
            if (tmpEquip.Stones.Length > 0)
            {
                UIManager.ShowSetStone();
                UI_SetStone.Instance.SetEquip(tmpEquip);

                //umeng
                Dictionary<string, string> tmpDic = new Dictionary<string, string>();
                int stoneLvl = 0;

                string qua = tmpEquip.Quality.ToString();

                // Reports the first checked toggle among the first nine as level i + 1, or 0 if
                // none is checked. For example, if only toggle 2 is checked, "3" is sent for the
                // item's quality.
                for (int i = 0; i < 9; i++)
                {
                    if (UI_SetStone.Instance.toggleStones[i].value)
                    {
                        stoneLvl = i + 1;
                        break;
                    }
                }

                tmpDic[qua] = stoneLvl.ToString();
                Umeng.Analytics.Event("inlay", tmpDic);
            }
            else
            {
                UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_030"));
            }
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_028"));
        }
    }

    //button event handle
    public void EquipToRole()
    {
        if (IsSelectedItem())
        {
            if (ItemNotLocked())
            {
                // A locked item prompts for unlocking and stops. A locked hero triggers the hero
                // unlock prompt plus a message.
                if(Utility.EquipHeroUnlocked(lastSelectedItem.itemInfo))
                {
                    UI_RoleView.Instance.EquipToRole(lastSelectedItem.itemInfo);
                    // The row is destroyed directly and the selection cleared without TurnOff,
                    // since that row no longer exists.
                    RemoveItem(lastSelectedItem.itemInfo.Guid);
                    ClearLastItem();
                }
                else
                {
                    UI_RoleView.Instance.UnLockCurrentHero();
                    UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_067"));
                }
            }
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_028"));
        }
    }

    public void ShowDetail()
    {
        if (IsSelectedItem())
        {
            UIManager.ShowEquipDetail();
            Equipment tmpEquip = lastSelectedItem.itemInfo as Equipment;
            // Passed by ref to UI_EquipDetail.ShowEquip.
            UI_EquipDetail.Instance.ShowEquip(ref tmpEquip);
        }
        else
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_028"));
        }
    }

    public void CombineStones()
    {
        Utility.FinishGuide(GuideType.CombStoneOpen);
        Umeng.Analytics.Event("gemsbtn");
        UIManager.ShowCombineStone();
    }

    public void AddBloodBottle()
    {
        // Gold is checked before the bottle cap, so a player short on gold is asked to buy gold
        // even when the bottles are already full.
        if (GameInfoManager.Instance.Infos.Gold < DynamicDefine.Gold_Once4Bottle)
        {
            UIManager.Instance.AskBuyGoldForRequired(DynamicDefine.Gold_Once4Bottle, Utility.I18NText("UI_120"));
            return;
        }
        if (GameInfoManager.Instance.Infos.BloodBottle >= DynamicDefine.Max_BottleNum)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_032"));
            return;
        }
		
		Umeng.GA.Buy("HPBottle",1, 0);
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), string.Format(Utility.I18NText("Msg_058"), DynamicDefine.Gold_Once4Bottle), this.gameObject, "AddBloodBottleConfirm");
    }

    public void AddBloodBottleConfirm()
    {
        // Gold is checked again because it may have changed while the confirm box was open.
        if (GameInfoManager.Instance.Infos.Gold >= DynamicDefine.Gold_Once4Bottle)
        {
            GameInfoManager.Instance.BuyBloodBottle();
            UpdateBottles();
        }
    }

    public void AddManaBottle()
    {
        // Same order of checks as AddBloodBottle, with the mana bottle count and its own message.
        if (GameInfoManager.Instance.Infos.Gold < DynamicDefine.Gold_Once4Bottle)
        {
            UIManager.Instance.AskBuyGoldForRequired(DynamicDefine.Gold_Once4Bottle, Utility.I18NText("UI_120"));
            return;
        }
        if (GameInfoManager.Instance.Infos.ManaBottle >= DynamicDefine.Max_BottleNum)
        {
            UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_034"));
            return;
        }
		
		Umeng.GA.Buy("MPBottle",1, 0);
        UI_MsgBox.Instance.ShowType1(Utility.I18NText("Msg_003"), string.Format(Utility.I18NText("Msg_059"), DynamicDefine.Gold_Once4Bottle), this.gameObject, "AddManaBottleConfirm");
    }

    public void AddManaBottleConfirm()
    {
        if (GameInfoManager.Instance.Infos.Gold >= DynamicDefine.Gold_Once4Bottle)
        {
            GameInfoManager.Instance.BuyManaBottle();
            UpdateBottles();
        }
    }

    private void UpdateBottles()
    {
        // Shown as current/max, for example "2/5".
        redNum.text = GameInfoManager.Instance.GetBloodBottleNum() + "/" + DynamicDefine.Max_BottleNum;
        blueNum.text = GameInfoManager.Instance.GetManaBottleNum() + "/" + DynamicDefine.Max_BottleNum;
    }

    private void SellAllEquip(EquipQuality quality)
    {
        // Every unequipped item of the given quality is collected into a separate list first, so
        // SellItem is never called while Bags.Items is being enumerated.
        Dictionary<string, Equipment> items = GameInfoManager.Instance.Bags.Items;
        //
        List<Equipment> discards = new List<Equipment>();
        foreach (Equipment equip in items.Values)
        {
            if (equip == null || equip.IsEquiped || equip.Quality != quality)
            {
                continue;
            }
            discards.Add(equip);
        }
        //
        int num = discards.Count;
        foreach (var equip in discards)
        {
            GameInfoManager.Instance.SellItem(equip);
        }
        UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_035"), num, Utility.I18NText(quality.ToString())));
        GameInfoManager.Instance.SaveGameInfo();
        AudioManager.PlaySoundUI(Define.Sound_UI_Sell);
    }

    private void ThrowAllEquipToRubbishBox(EquipQuality quality)
    {
        // Same collect-then-act pattern as SellAllEquip, but each item goes to RecvRubbish,
        // followed by one summary message and one save.
        Dictionary<string, Equipment> items = GameInfoManager.Instance.Bags.Items;
        //
        List<Equipment> discards = new List<Equipment>();
        foreach (Equipment equip in items.Values)
        {
            if (equip == null || equip.IsEquiped || equip.Quality != quality)
            {
                continue;
            }
            discards.Add(equip);
        }
        //
        int num = discards.Count;
        foreach (var equip in discards)
        {
            RubbishBoxSystem.Instance.RecvRubbish(equip);
        }
        //
        UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_036"), num, Utility.I18NText(quality.ToString())));
        GameInfoManager.Instance.SaveGameInfo();
        AudioManager.PlaySoundUI(Define.Sound_UI_RubbishBox);
    }
}//end of class
