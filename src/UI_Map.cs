/*
 * Switches between three difficulty maps with one-second TweenPosition slides: the outgoing map
 * goes to x = -1690 and is then hidden, while the incoming one enters from x = 1690 to the centre.
 * currentMap is public so drag and level-node scripts can move the shown map. The Normal and Hard
 * maps are covered by mapMask until level 19 or level 39, respectively, is enabled.
 */
using System.Linq;
using UnityEngine;

public class UI_Map : MonoBehaviour
{
    public static UI_Map Inst;
    public GameObject mapEasy;
    public GameObject mapNormal;
    public GameObject mapHard;
    public GameObject mapMask;

    [HideInInspector]
    public GameObject currentMap;

    GameObject lastMap;
    /// <summary>
    /// Local positions for entering (from), resting (center) and leaving (to); centerPos is where
    /// FinishShowMap puts the map while the SelectLevel guide is needed.
    /// </summary>
    Vector3 from = new Vector3(1690, 0, 0);
    Vector3 center = new Vector3(0, 0, 0);
    Vector3 to = new Vector3(-1690, 0, 0);
    Vector3 centerPos = new Vector3(100, 150, 0);

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        //初始显示简单地图
        ChangeToEasy();
    }

    public void ChangeToEasy()
    {
        ChangeMap(mapEasy);
        mapMask.SetActive(false);
    }

    public void ChangeToNormal()
    {
        // The mask stays active while GetLevelEnable(19) returns false.
        mapMask.SetActive(!GameInfoManager.Instance.GetLevelEnable(19));
        ChangeMap(mapNormal);
    }

    public void ChangeToHard()
    {
        mapMask.SetActive(!GameInfoManager.Instance.GetLevelEnable(39));
        ChangeMap(mapHard);
    }

    private void ChangeMap(GameObject nextMap)
    {
        // 如果有当前地图，移动到离开位置
        if (currentMap != null)
        {
            // One-shot callback: HideWhenFinish deactivates the map that slid out once its tween
            // ends.
            TweenPosition tp = TweenPosition.Begin(currentMap, 1, to);
            EventDelegate.Add(tp.onFinished, HideWhenFinish, true);
        }

        // 显示下一个地图, 移动到中间位置
        nextMap.SetActive(true);
        nextMap.transform.localScale = Vector3.one;
        TweenPosition tp2 = TweenPosition.Begin(nextMap, 1, center);
        // Begin would start from the current position, so from is set explicitly to make the map
        // always enter from the right.
        tp2.from = from;
        tp2.to = center;
        tp2.PlayForward();
        EventDelegate.Add(tp2.onFinished, FinishShowMap, true);

        // lastMap is recorded for HideWhenFinish. If the same map is picked again, lastMap equals
        // currentMap, so it slides out and back in without being hidden.
        lastMap = currentMap;
        currentMap = nextMap;
    }

    public void FinishShowMap()
    {
        //显示第一关的时候
        if (Utility.NeedGuide(GuideType.SelectLevel))
        {
            // While the guide is needed, the centred map is moved to (100, 150) after its slide.
            currentMap.transform.localPosition = centerPos;
        }
    }

    public void HideWhenFinish()
    {
        if (lastMap != currentMap)
        {
            lastMap.SetActive(false);
        }
    }
}
