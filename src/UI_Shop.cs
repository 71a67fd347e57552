#region 命名空间
using UnityEngine;
using System.Collections.Generic;
#endregion

public class UI_Shop : MonoBehaviour 
{
    public static UI_Shop Instance;

    private UIToggle[] AllItems; // 某一个标签页下所有购买项
    #region 商品选项
    [HideInInspector]
    private string CurrCheckCode = string.Empty; // 当前选中节点对应道具代码
	#endregion

	#region 组件变量
    // 显示商品标签的父级
    public UIGrid itemParent;
    
	public UILabel[] ItemPrices; // 道具购买项下方对应金额值
	public UILabel[] EquipPrices;// 装备购买项下方对应金额值
    
    public UIToggle[] TabsButtons;
    public GameObject[] TabsContents;
    #endregion

    #region MonoBehaviour方法
    void Awake()
    {
        Instance = this;
    }
    void Start () 
	{
		InitPrice();
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_BUY_RESPONSE, HandlerEvents);
	}

    void OnEnable()
    {
        RefreshTabs();
        if (Utility.IsFinishGuide(GuideType.ShopChangeTab))
        {
            Utility.NeedGuide(GuideType.ShopSetEquip);
        }
	}
    #endregion 
    /// <summary>
    /// 处理事件订阅请求的方法
    /// </summary>
    /// <param name="gameEventId">Game event identifier.</param>
    /// <param name="vParam">V parameter.</param>
    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_BUY_RESPONSE)
        {
            string itemCode = vParam[0];
            Buy_Confirm(itemCode);
        }
    }

    //选择标签后，重置购买项
    private void ReSet()
    {
        CurrCheckCode = string.Empty;
    }

    public void RefreshCheckUp()
    {
        CurrCheckCode = string.Empty;
        if (AllItems == null) return;
        foreach (UIToggle aItem in AllItems)
        {
            if (aItem.value)
            {
                CheckByUiName(aItem.name);
                break;
            }
        }
    }
    private void CheckByUiName(string uiName)
    {
        switch (uiName)
        {
            #region 道具购买项
            case "0.ItemNewPlayerGift":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_newgift";
                break;
            case "1.ItemMoneyGift1":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_moneygift1";
                break;
            case "2.ItemMoneyGift2":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_moneygift2";
                break;
            case "3.ItemMoneyGift3":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_moneygift3";
                break;
            case "4.ItemStoneGift1":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_stonegift1";
                break;
            case "5.ItemStoneGift2":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_stonegift2";
                break;
            case "6.ItemStoneGift3":
                CurrCheckCode = "cn.pritavio.thesaints2.shop_stonegift3";
                break;
            #endregion
            #region 装备购买项
            case "0.Equip001":
                CurrCheckCode = "Shop_Equip000";
                if (Utility.IsFinishGuide(GuideType.ShopSetEquip))
                {
                    Utility.FinishGuide(GuideType.ShopSetWeapon);//完成点击武器类型引导
                    Utility.NeedGuide(GuideType.ShopBuyWeapon);//需要点击购买按钮引导
                }
                break;
            case "1.Equip002":
                CurrCheckCode = "Shop_Equip001";
                break;
            case "2.Equip003":
                CurrCheckCode = "Shop_Equip002";
                break;
            case "3.Equip004":
                CurrCheckCode = "Shop_Equip003";
                break;
            case "4.Equip005":
                CurrCheckCode = "Shop_Equip004";
                break;
            case "5.Equip006":
                CurrCheckCode = "Shop_Equip005";
                break;
            case "6.Equip007":
                CurrCheckCode = "Shop_Equip006";
                break;
            case "7.Equip008":
                CurrCheckCode = "Shop_Equip007";
                break;
            case "8.Equip009":
                CurrCheckCode = "Shop_Equip008";
                break;
            case "9.Equip010":
                CurrCheckCode = "Shop_Equip009";
                break;
            case "10.Equip011":
                CurrCheckCode = "Shop_Equip010";
                break;
            case "11.Equip012":
                CurrCheckCode = "Shop_Equip011";
                break;
            #endregion
            default:
                CurrCheckCode = string.Empty;
                break;
        }
        Preview();
    }
    /// <summary>
    /// 初始化购买项价格
    /// </summary>
    private void InitPrice()
    {
        #region 道具
        if (ItemPrices == null) return;
        for (int i = 0; i < ItemPrices.Length; i++)
        {
            ItemPrices[i].text = Utility.I18NText("Gold_ShopItem" + i.ToString("000"));
        }
        #endregion
        #region 装备
        if (EquipPrices == null) return;
        for (int i = 0; i < EquipPrices.Length; i++)
        {
            EquipPrices[i].text = Utility.I18NText("Gold_Shop_Equip" + i.ToString("000"));
        }
        #endregion
    }

    /// <summary>
    /// 如果动作按钮设置为Send Message则启用此方法
    /// </summary>
    public void RefreshTabs()
    {
        int index = -1;
        for (int i = 0; i < TabsButtons.Length;i++ )
        {
            if (TabsButtons[i].value)
            {
                index = i;
            }
        }
        AllItems = null;
        if (index == -1) return;

        for (int i = 0; i < TabsContents.Length; i++)
        {
            TabsContents[i].SetActive(i == index);
        }

        AllItems = TabsContents[index].GetComponentsInChildren<UIToggle>();
        foreach (var aItem in AllItems)
        {
            aItem.value = false;
        }

        // 已经点击了装备标签页，这时需要选择一种武器类型
        if (TabsButtons[1].value && Utility.IsFinishGuide(GuideType.ShopChangeTab))
        {
            Utility.FinishGuide(GuideType.ShopSetEquip);
            if (Utility.IsFinishGuide(GuideType.ShopSetEquip))
            {
                Utility.NeedGuide(GuideType.ShopSetWeapon);
            }
        }
    }

    #region 购买成功回调
    /// <summary>
    /// 购买成功后更新游戏信息
    /// </summary>
    /// <param name="itemCode">道具代码.</param>
    public void Buy_Confirm(string itemCode)
    {
        switch (itemCode)
        {
            case "cn.pritavio.thesaints2.shop_newgift":
        #if UNITY_IPHONE
            UMAnalyticsInterface.Purchase("default:shop_newgift:1");
#elif UNITY_ANDROID
                Umeng.GA.Buy("NewGift", 1, 0);
#endif
                GameInfoManager.Instance.Infos.buyNewGift = true;
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_NEWGIFT);
                int newPlayerGolds = System.Convert.ToInt32(Utility.I18NText("Msg_2001_1"));
                GameInfoManager.Instance.AddGold(newPlayerGolds);
                int newPlayerStone = System.Convert.ToInt32(Utility.I18NText("Msg_2001_2"));
                GameInfoManager.Instance.AddStone(0, newPlayerStone);
            GameInfoManager.Instance.AddStone(5, newPlayerStone);
                UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_1"), newPlayerGolds));
                UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_2"), newPlayerStone, newPlayerStone));
               
                break;

            case "cn.pritavio.thesaints2.shop_moneygift1":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_moneygift1:1");
#elif UNITY_ANDROID
                Umeng.GA.Buy("SmallGoldCoin", 1, 0);
#endif
                int moneyGift1 = System.Convert.ToInt32(Utility.I18NText("Msg_2002_1"));
                GameInfoManager.Instance.AddGold(moneyGift1);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_1"), moneyGift1));
                break;

            case "cn.pritavio.thesaints2.shop_moneygift2":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_moneygift2:1");
#elif UNITY_ANDROID
                Umeng.GA.Buy("MiddleGoldCoin", 1, 0);
#endif
                int moneyGift2 = System.Convert.ToInt32(Utility.I18NText("Msg_2003_1"));
                GameInfoManager.Instance.AddGold(moneyGift2);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_1"), moneyGift2));
                break;

            case "cn.pritavio.thesaints2.shop_moneygift3":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_moneygift3:1");
#elif UNITY_ANDROID
                Umeng.GA.Buy("BigGoldCoin", 1, 0);
#endif
                int moneyGift3 = System.Convert.ToInt32(Utility.I18NText("Msg_2004_1"));
                GameInfoManager.Instance.AddGold(moneyGift3);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_1"), moneyGift3));
                break;

            case "cn.pritavio.thesaints2.shop_stonegift1":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_stonegift1:1");
#elif UNITY_ANDROID
                Umeng.GA.Buy("SmallGems", 1, 0);
#endif
                int stoneGift1 = System.Convert.ToInt32(Utility.I18NText("Msg_2005_1"));
                GameInfoManager.Instance.AddStone(0, stoneGift1);
                GameInfoManager.Instance.AddStone(5, stoneGift1);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_2"), stoneGift1, stoneGift1));
                break;

            case "cn.pritavio.thesaints2.shop_stonegift2":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_stonegift2:1");
#elif UNITY_ANDROID				
                Umeng.GA.Buy("MiddleGems", 1, 0);
#endif
                int stoneGift2 = System.Convert.ToInt32(Utility.I18NText("Msg_2006_1"));
                GameInfoManager.Instance.AddStone(2, stoneGift2);
                GameInfoManager.Instance.AddStone(7, stoneGift2);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_3"), stoneGift2, stoneGift2));
                break;

            case "cn.pritavio.thesaints2.shop_stonegift3":
#if UNITY_IPHONE
                UMAnalyticsInterface.Purchase("default:shop_stonegift3:1");
#elif UNITY_ANDROID				
                Umeng.GA.Buy("BigGems", 1, 0);
#endif
                int stoneGift3 = System.Convert.ToInt32(Utility.I18NText("Msg_2007_1"));
                GameInfoManager.Instance.AddStone(4, stoneGift3);
                GameInfoManager.Instance.AddStone(9, stoneGift3);
	            UI_MsgBox.Instance.ShowType2(string.Format(Utility.I18NText("Msg_2000_4"), stoneGift3, stoneGift3));
                break;
            default:
                break;
        }

        // 购买成功音效
        AudioManager.PlaySoundUI(Define.Sound_UI_Buy);
    }
    #endregion

    #region 请求购买的方法
    /// <summary>
    /// 访求购买商品
    /// </summary>
    public void Buy()
    {
        switch (CurrCheckCode)
        {
            case "cn.pritavio.thesaints2.shop_newgift":
                BuyNewPlayerGift();
                break;
            case "cn.pritavio.thesaints2.shop_stonegift1":
                BuyStoneGift1();
                break;
            case "cn.pritavio.thesaints2.shop_stonegift2":
                BuyStoneGift2();
                break;
            case "cn.pritavio.thesaints2.shop_stonegift3":
                BuyStoneGift3();
                break;
            case "cn.pritavio.thesaints2.shop_moneygift1":
                BuyMoneyGift1();
                break;
            case "cn.pritavio.thesaints2.shop_moneygift2":
                BuyMoneyGift2();
                break;
            case "cn.pritavio.thesaints2.shop_moneygift3":
                BuyMoneyGift3();
                break;
            case "Shop_Equip000":
                BuyEquip(EquipQuality.Blue, ItemType.Weapon);
                break;
            case "Shop_Equip001":
                BuyEquip(EquipQuality.Yellow, ItemType.Weapon);
                break;
            case "Shop_Equip002":
                BuyEquip(EquipQuality.DarkGold, ItemType.Weapon);
                break;
            case "Shop_Equip003":
                BuyEquip(EquipQuality.Blue, ItemType.Clothes);
                break;
            case "Shop_Equip004":
                BuyEquip(EquipQuality.Yellow, ItemType.Clothes);
                break;
            case "Shop_Equip005":
                BuyEquip(EquipQuality.DarkGold, ItemType.Clothes);
                break;
            case "Shop_Equip006":
                BuyEquip(EquipQuality.Blue, ItemType.Necklace);
                break;
            case "Shop_Equip007":
                BuyEquip(EquipQuality.Yellow, ItemType.Necklace);
                break;
            case "Shop_Equip008":
                BuyEquip(EquipQuality.DarkGold, ItemType.Necklace);
                break;
            case "Shop_Equip009":
                BuyEquip(EquipQuality.Blue, ItemType.Ring);
                break;
            case "Shop_Equip010":
                BuyEquip(EquipQuality.Yellow, ItemType.Ring);
                break;
            case "Shop_Equip011":
                BuyEquip(EquipQuality.DarkGold, ItemType.Ring);
                break;
            default:
                break;
        }
        Utility.FinishGuide(GuideType.ShopBuyWeapon); // 完成点击购买按钮引导
    }

    /// <summary>
    /// 购买新手礼包
    /// </summary>
    private void BuyNewPlayerGift()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_newgift");
    }

    private void BuyStoneGift1()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_stonegift1");
    }
    private void BuyStoneGift2()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_stonegift2");
    }
    private void BuyMoneyGift1()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_moneygift1");
    }
    private void BuyMoneyGift2()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_moneygift2");
    }
    private void BuyMoneyGift3()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_moneygift3");
    }
    private void BuyStoneGift3()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_BUY_ASK, "cn.pritavio.thesaints2.shop_stonegift3");
    }
    #endregion
    #region 装备购买逻辑
    /// <summary>
    /// 购买指定装备
    /// </summary>
    /// <param name="quality">装备品阶.</param>
    /// <param name="iType">装备类型.</param>
    public void BuyEquip(EquipQuality quality,ItemType iType)
    {
        int juHaoPrice = System.Convert.ToInt32(Utility.I18NText("Gold_" + CurrCheckCode));
        if (juHaoPrice <= 0)
            return;
        bool hasEnoughGold = GameInfoManager.Instance.ReduceGold(juHaoPrice);
        if (!hasEnoughGold)
        {
            UIManager.Instance.AskBuyGoldForRequired(juHaoPrice, Utility.I18NText("UI_119"));
            return;
        }
        #region 统计装备购买情况
        switch (iType)
        {
            case ItemType.Weapon:
                if (quality == EquipQuality.Blue)
                {
                    //统计蓝色武器
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:ordinary_weapon:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("OrdinaryWeapon", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.Yellow)
                {
                    //统计黄色武器
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:excellent_weapon:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("ExcellentWeapon", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.DarkGold)
                {
                    //统计金色武器
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:remarkable_weapon:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("RemarkableWeapon", 1, 0);
                    #endif
                }
                
                break;
            case ItemType.Clothes:
                if (quality == EquipQuality.Blue)
                {
                    //统计蓝色衣服
                     #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:ordinary_armor:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("OrdinaryArmor", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.Yellow)
                {
                    //统计黄色衣服
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:excellent_armor:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("ExcellentArmor", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.DarkGold)
                {
                    //统计金色衣服
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:remarkable_armor:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("RemarkableArmor", 1, 0);
                    #endif
                }

                break;
            case ItemType.Necklace:
                if (quality == EquipQuality.Blue)
                {
                    //统计蓝色项链
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:ordinary_necklace:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("OrdinaryNecklace", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.Yellow)
                {
                    //统计黄色项链
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:excellent_necklace:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("ExcellentNecklace", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.DarkGold)
                {
                    //统计金色项链
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:remarkable_necklace:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("RemarkableNecklace", 1, 0);
                    #endif
                }

                break;
            case ItemType.Ring:
                if (quality == EquipQuality.Blue)
                {
                    //统计蓝色戒指
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:ordinary_ring:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("OrdinaryRing", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.Yellow)
                {
                    //统计黄色戒指
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:excellent_ring:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("ExcellentRing", 1, 0);
                    #endif
                }
                else if (quality == EquipQuality.DarkGold)
                {
                    //统计金色戒指
                    #if UNITY_IPHONE
                    UMAnalyticsInterface.Purchase("default:remarkable_ring:1");
                    #elif UNITY_ANDROID
                    Umeng.GA.Buy("RemarkableRing", 1, 0);
                    #endif
                }
                break;

            default:
                break;
        }
        #endregion 
        Equipment eq = EquipManager.Instance.NewEquip((PlayerType)UnityEngine.Random.Range(0, 4), iType, quality, EquipManager.EquipAttrType.HalfBase);
        GameInfoManager.Instance.Bags.AddItem(eq);
        #region 保存角色数据
        GameInfoManager.Instance.SaveGameInfo();
        #endregion 
        UIManager.ShowEquipDetail();
        UI_EquipDetail.Instance.ShowEquipWithoutBtn(ref eq);
    }
    #endregion

    #region  预览商品方法
    public void Preview()
    {
        string title = Utility.I18NText("UI_010");
        switch (CurrCheckCode)
        {
            case "cn.pritavio.thesaints2.shop_newgift":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2001"));
                break;
            case "cn.pritavio.thesaints2.shop_moneygift1":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2002"));
                break;
            case "cn.pritavio.thesaints2.shop_moneygift2":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2003"));
                break;
            case "cn.pritavio.thesaints2.shop_moneygift3":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2004"));
                break;
            case "cn.pritavio.thesaints2.shop_stonegift1":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2005"));
                break;
            case "cn.pritavio.thesaints2.shop_stonegift2":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2006"));
                break;
            case "cn.pritavio.thesaints2.shop_stonegift3":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2007"));
                break;
            case "Shop_Equip000":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2101"));
                break;
            case "Shop_Equip001":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2102"));
                break;
            case "Shop_Equip002":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2103"));
                break;
            case "Shop_Equip003":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2104"));
                break;
            case "Shop_Equip004":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2105"));
                break;
            case "Shop_Equip005":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2106"));
                break;
            case "Shop_Equip006":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2107"));
                break;
            case "Shop_Equip007":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2108"));
                break;
            case "Shop_Equip008":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2109"));
                break;
            case "Shop_Equip009":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2110"));
                break;
            case "Shop_Equip010":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2111"));
                break;
            case "Shop_Equip011":
                UI_MsgBox.Instance.ShowType1(title, Utility.I18NText("Msg_2112"));
                break;
            default:
                UI_MsgBox.Instance.ShowType2(Utility.I18NText("Msg_015"));
                break;
        }
    }
    #endregion 
}
