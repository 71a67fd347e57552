/*
 * Each box type is a panel opened by its Show method after its Reset method clears leftover text
 * and receivers. Types 1 and 4 call back into a caller-given GameObject through SendMessage with a
 * method name stored when the box opens. Type 3 uses a HUDText. The box registers for two message
 * events in Start.
 */
using UnityEngine;

/// <summary>
/// 弹出框管理器，支持4种类型
/// 1-标题+Enter+Cancel
/// 2-标题+Enter(自动关闭type3)
/// 3-冒泡消息
/// 4-标题+Enter+Cancel+SpecialButton
/// </summary>
public class UI_MsgBox : MonoBehaviour
{
    public static UI_MsgBox Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_SHOW_MSG_KEY, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_SHOW_MSG_TEXT, HandlerEvents);
    }

    private void OnEnable()
    {
        // Type 1 is closed every time this object is enabled.
        HideMsgBox1();
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, System.Collections.Generic.List<string> vParam)
    {
        switch (gameEventId)
        {
            case GAME_EVENT_ID.GE_SHOW_MSG_KEY:
                break;
            case GAME_EVENT_ID.GE_SHOW_MSG_TEXT:
                break;
            default:
                break;
        }
    }

    #region 1-标题+Enter+Cancel
    public GameObject Type1Go;
    private GameObject recvObj;
    private string recvFuncName;
    public UILabel Type1Title;
    public UILabel Type1Content;

    public void ShowType1(string title, string text, GameObject obj, string funcName)
    {
        // Resetting first ensures a receiver left over from an earlier box is never called.
        ReSetType1();
        Type1Title.text = title;
        Type1Content.text = text;
        recvObj = obj;
        recvFuncName = funcName;

        Type1Go.SetActive(true);
    }

    internal void ShowType1(string title, string text)
    {
        ShowType2(title, text);
    }

    public void S1Enter()
    {
        if (recvObj != null)
        {
            // SendMessage calls the named method on every script of recvObj; with the default
            // options, Unity logs an error if no script has it.
            recvObj.SendMessage(recvFuncName);
        }
        HideMsgBox1();
    }

    public void S1Cancel()
    {
        HideMsgBox1();

        // Only Cancel resumes a paused game; Enter leaves the resume to the receiver.
        if (GameInfoManager.Instance.IsPause())
        {
            GameInfoManager.Instance.ResumeGame();
        }
    }

    private void HideMsgBox1()
    {
        Type1Go.SetActive(false);
    }

    private void ReSetType1()
    {
        Type1Title.text = string.Empty;
        Type1Content.text = string.Empty;
        recvObj = null;
        recvFuncName = string.Empty;
    }

    #endregion

    #region 2-标题+Enter(自动关闭type3)
    public GameObject Type2Go;
    public UILabel Type2Title;
    public UILabel Type2Content;

    internal void ShowType2(string title, string text)
    {
        ReSetType2();
        Type2Title.text = title;
        Type2Content.text = text;

        Type2Go.SetActive(true);
    }

    public void S2Enter()
    {
        HideMsgBox2();
    }
    private void HideMsgBox2()
    {
        Type2Go.SetActive(false);
    }

    private void ReSetType2()
    {
        Type2Title.text = string.Empty;
        Type2Content.text = string.Empty;
    }
    #endregion

    #region 3-冒泡消息
    public HUDText Type3Msgs;

    public void ShowType2(string msg)//3-冒泡消息
    {
        // HUDText shows the message in white and keeps it for 2 seconds before it fades.
        Type3Msgs.Add(msg, Color.white, 2);
    }
    #endregion

    #region 4-标题+Enter+Cancel+SpecialButton
    public GameObject Type4Go;
    private GameObject recvObj4;
    private string recvEnterFuncName4;
    private string recvSpecialFuncName4;
    public UILabel Type4_SpecialBtn;//第三按钮的名字

    public UILabel Type4Title;
    public UILabel Type4Content;

    public void ShowType4(string title, string text, string specialBtnName, GameObject obj, string enterFuncName, string specialFuncName)
    {
        ReSetType4();
        Type4Title.text = title;
        Type4Content.text = text;
        Type4_SpecialBtn.text = specialBtnName;
        recvObj4 = obj;
        recvEnterFuncName4 = enterFuncName;
        recvSpecialFuncName4 = specialFuncName;



        Type4Go.SetActive(true);
    }

    public void S4Enter1()
    {
        if (recvObj4 != null)
        {
            recvObj4.SendMessage(recvEnterFuncName4);
        }
        HideMsgBox4();
    }

    public void S4Enter2()
    {
        if (recvObj4 != null)
        {
            // The third button calls the special method name instead of the enter one.
            recvObj4.SendMessage(recvSpecialFuncName4);
        }
        HideMsgBox4();
    }

    public void S4Cancel()
    {
        HideMsgBox4();
    }

    private void HideMsgBox4()
    {
        Type4Go.SetActive(false);
    }

    private void ReSetType4()
    {
        // The special button label is not cleared here because ShowType4 always sets it.
        Type4Title.text = string.Empty;
        Type4Content.text = string.Empty;
        recvObj4 = null;
        recvEnterFuncName4 = string.Empty;
        recvSpecialFuncName4 = string.Empty;
    }
    #endregion
}
