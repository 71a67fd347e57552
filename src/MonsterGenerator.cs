/*
 * Singleton that spawns monsters from scene config, holds the list every enemy query runs over,
 * and detects level completion. Initial subscribes to two events: game start creates a parent
 * object for monsters, and each new-monster event spawns a configured group and switches on
 * completion checks. Update then polls about once a second until no spawn colliders remain and no
 * enemy is listed. It then asks LevelManager for another wave, and when none is left it raises the
 * finish event and builds drops. Monsters leave the list only through DestroyNPC or DestroyAllNPC.
 */
using UnityEngine;
using System.Collections.Generic;
using DataCenter;

public class MonsterGenerator
{

    private GameObject mSceneRoot;
    /// <summary>
    /// Holds every spawned monster, friend or foe, alive or dead, until it is removed through
    /// DestroyNPC. All queries below filter this list.
    /// </summary>
    private List<Monster> mAllNPC = new List<Monster>();

    private float lastCheckTime = 0f;
    /// <summary>
    /// Set by each new-monster event and cleared by Clear or when the last wave finishes. While it
    /// is false, CheckGameOver does nothing.
    /// </summary>
    private bool startCheckFinish = false;

    private Vector3[] bornPositions = new Vector3[8];

    public static readonly MonsterGenerator Instance = new MonsterGenerator();
    private MonsterGenerator()
    {
    }

    public GameObject SceneRoot { get { return mSceneRoot; } }

    public void Initial()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_NEW_MONSTER, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
    }

    public void Update()
    {
        CheckGameOver();
    }

    public void Clear()
    {
        startCheckFinish = false;
    }

    private void CheckGameOver()
    {
        // Utility.SkipTick can skip a frame before any other test runs.
        if (!startCheckFinish || Utility.SkipTick())
            return;

        // Remaining spawn trigger colliders mean more monsters may still arrive, so the level
        // cannot end yet.
        if (ColliderGenMonster.AllColliders.Count > 0)
            return;

        bool finish = false;
        float timeNow = TimeSystem.Instance.GetTimeNow();
        // Throttles the scan to once per second of TimeSystem time; lastCheckTime only moves when
        // the scan actually runs.
        if (timeNow - this.lastCheckTime < 1f)
            return;

        lastCheckTime = timeNow;
        finish = true;

        // Any listed monster reporting IsEnemy blocks completion, whether dead or not. AllMobDead
        // differs by also requiring the enemy to be alive.
        foreach (Monster mon in mAllNPC)
        {
            if (mon.IsEnemy())
            {
                finish = false;
                break;
            }
        }

        if (finish)
        {
            // A true result keeps checking on. A false result turns checking off before
            // FinishLevel, so the finish is raised only once.
            bool hasNextWave = LevelManager.Instance.FlashNextWave();
            if (!hasNextWave)
            {
                this.startCheckFinish = false;
                FinishLevel();
            }
        }
    }

    public bool AllMobDead()
    {
        foreach (Monster mon in mAllNPC)
        {
            if (mon.IsEnemy() && !mon.IsDead())
            {
                return false;
            }
        }
        return true;
    }

    public void FinishLevel()
    {
        LogManager.Log("结束关卡");
        // Listeners receive the current level index with the finish event, and then BonusSystem
        // builds the drop list.
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINISH_MONSTER, LevelManager.Instance.CurrentLevelIndex);
        BonusSystem.Instance.GenDropList();
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_NEW_MONSTER)
        {
            // vParam[0] carries the scene-monster config id as text. cfg.num monsters are spawned,
            // each with its own random enemy id from that config.
            int sceneMonId = System.Convert.ToInt32(vParam[0]);
            DBC_SCENE_MONSTERS_CFG cfg = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_SCENE_MONSTERS).Search_Index_EQU<DBC_SCENE_MONSTERS_CFG>(sceneMonId) as DBC_SCENE_MONSTERS_CFG;
            int monsterNum = cfg.num;
            Vector3 originalPos = Utility.ParseVector3(cfg.monsterPos);
            float dirRange = 0.5f;
            for (int i = 0; i < monsterNum; ++i)
            {
                int monsterId = cfg.GetRandomEnemyId();
                // Each monster is placed at the configured position plus 0.5 times the direction
                // from Utility.getRandomHorizonDir, so the group clusters around one point.
                Vector3 pos = originalPos + dirRange * Utility.getRandomHorizonDir();
                Monster monster = newNPC(monsterId, pos, AttackTargetType.PLAYER, cfg.level);
                // The type effect is applied only when newNPC returned a Monster.
                if (monster != null)
                    monster.NewTypeEffect(cfg.mType);
            }
            // Checking starts even if every spawn in the group failed.
            startCheckFinish = true;
        }
        else if (gameEventId == GAME_EVENT_ID.GE_START_GAME)
        {
            // Parent object for this scene's monsters, named after the scene config. Any spawn
            // attempted before this event fails at the parenting step and is logged.
            mSceneRoot = new GameObject(LoadScene.Instance.currentSceneCfg.name + "_Monsters");
        }
    }

    /// <summary>
    /// 获取怪物配置信息。
    /// </summary>
    public DBC_MONSTER_CFG getMonsterConfig(int monsterID)
    {
        DBC.COMMON_DBC CDB = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseType.DBC_MONSTER);
        DBC_MONSTER_CFG monsterCFG = CDB.Search_Index_EQU<DBC_MONSTER_CFG>(monsterID);
        return monsterCFG;
    }

    public Monster newNPC(int monsterID, Vector3 pos, AttackTargetType attackTargetType, int level)
    {
        Monster npc = null;
        try
        {
            DBC_MONSTER_CFG monsterCfg = getMonsterConfig(monsterID);
            string monsterPrefab = monsterCfg.prefabPath;
            LogManager.Log("NewMonster:" + monsterPrefab + " Pos:" + pos.ToString());
            // Resources.Load uses the config's prefab path. A missing prefab or config leads to an
            // exception inside the try.
            Object prefabObj = Resources.Load(monsterPrefab);
            GameObject npcObj = GameObject.Instantiate(prefabObj, pos, Quaternion.identity) as GameObject;

            npcObj.transform.parent = mSceneRoot.transform;

            npc = npcObj.GetComponent<Monster>();
            SkinnedMeshRenderer skinRenderer = npcObj.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinRenderer != null)
                skinRenderer.useLightProbes = true;

            npc.AttackTarget = attackTargetType;
            npc.MonsterId = monsterID;
            npc.Init(level);

            npcObj.SetActive(true);

            // Only a monster that got through Init and activation reaches the list.
            mAllNPC.Add(npc);
        }
        catch (System.Exception)
        {
            // Any exception is logged with the monster id, and npc is returned as assigned so far.
            // That is null if the failure came before GetComponent; otherwise it is a monster that
            // was never added to the list.
            LogManager.LogError("无法刷新怪物：" + monsterID);
        }
        return npc;
    }

    /// <summary>
    /// 获取距离最近的敌人，排除傀儡和死人
    /// </summary>
    public Monster getNearestMonster(Vector3 myPos)
    {
        Monster nearest = null;
        // Distances are compared squared, so the 10000 start limits the search to about 100 units.
        // A monster at offset (3,0,4) from myPos scores 25.
        float minDis = 10000f;
        foreach (Monster monster in mAllNPC)
        {
            if (!monster.IsEnemy() || monster.IsPuppet() || monster.IsDead())
            {
                continue;
            }
            Vector3 targetDir = monster.gameObject.transform.position - myPos;
            float targetDis = targetDir.sqrMagnitude;
            if (targetDis < minDis)
            {
                nearest = monster;
                minDis = targetDis;
            }
        }
        return nearest;
    }

    /// <summary>
    /// 获取指定范围内所有存活的敌人。
    /// </summary>
    public List<Monster> getRangeMonster(Vector3 pos, float range)
    {
        List<Monster> result = new List<Monster>();
        // The squared comparison uses a strict less-than, so a monster exactly at range is
        // excluded.
        float sqrDis = range * range;
        foreach (Monster monster in mAllNPC)
        {
            if (!monster.IsEnemy())
            {
                continue;
            }

            if (monster.IsDead())
                continue;

            Vector3 targetDir = pos - monster.gameObject.transform.position;
            float targetDis = targetDir.sqrMagnitude;
            if (targetDis < sqrDis)
            {
                result.Add(monster);
            }
        }
        return result;
    }

    /// <summary>
    /// 获取指定主人的傀儡们。
    /// </summary>
    public List<Monster> getPuppets(Character owner)
    {
        List<Monster> result = new List<Monster>();
        foreach (Monster monster in mAllNPC)
        {
            if (monster.IsDead())
                continue;

            // Matches on the owner reference and the puppet belong type; dead puppets were already
            // skipped above.
            if (monster.PuppetOwner == owner && monster.BelongType == Monster.M_BelongType.Puppet)
            {
                result.Add(monster);
            }
        }
        return result;
    }

    /// <summary>
    /// 获取指定主人的背叛者们。
    /// </summary>
    public List<Monster> getBetrayed(Character owner)
    {
        List<Monster> result = new List<Monster>();
        foreach (Monster monster in mAllNPC)
        {
            if (monster.IsDead())
                continue;

            if (monster.PuppetOwner == owner && monster.BelongType == Monster.M_BelongType.Betrayed)
            {
                result.Add(monster);
            }
        }
        return result;
    }

    /// <summary>
    /// 获取指定范围内的随机怪物。
    /// </summary>
    public Monster getRandomMonster(Vector3 pos, float range)
    {
        // Picks uniformly among live enemies strictly inside range, or returns null when there are
        // none.
        List<Monster> targetList = getRangeMonster(pos, range);
        if (targetList.Count == 0)
            return null;

        int hitMonsterIndex = Random.Range(0, targetList.Count);
        return targetList[hitMonsterIndex];
    }

    /// <summary>
    /// 扇形攻击范围内距离最近的敌人。
    /// </summary>
    public Monster findMonsterForAttack(Vector3 pos, Vector3 dir, float angle)
    {
        // angle is the half-width of the cone in radians, and dir should be unit length so the dot
        // product equals a cosine. With angle 0.5 (cos about 0.878), a monster 45 degrees off dir
        // (cos about 0.707) is skipped.
        float cosAngle = Mathf.Cos(angle);
        Monster nearestTarget = null;
        // This is also a squared distance, so only enemies within about 316 units are candidates.
        float nearestLen = 100000f;

        foreach (Monster mon in mAllNPC)
        {
            if (!mon.IsEnemy() || mon.IsDead())
            {
                continue;
            }

            Vector3 toMonster = mon.gameObject.transform.position - pos;
            float len = toMonster.sqrMagnitude;
            toMonster.Normalize();
            float cosToMonster = Vector3.Dot(toMonster, dir);
            // A monster exactly at pos normalizes to a zero vector and gives a dot of 0, so it
            // passes only when cosAngle is 0 or less.
            if (cosToMonster < cosAngle)
            {
                continue;
            }

            if (len < nearestLen)
            {
                nearestTarget = mon;
                nearestLen = len;
            }
        }
        return nearestTarget;
    }

    public void DestroyNPC(Monster npc)
    {
        // Only removes the reference; destroying the game object is left to the caller.
        mAllNPC.Remove(npc);
    }

    public void DestroyAllNPC()
    {
        // Each pass removes index 0 before calling npc.Destroy, so the loop still ends if Destroy
        // calls DestroyNPC again. List.Remove of an absent item just returns false.
        while (mAllNPC.Count > 0)
        {
            Monster npc = mAllNPC[0];
            DestroyNPC(npc);
            npc.Destroy();
        }
    }

    public List<Monster> getAllNpc()
    {
        // Returns the live list, not a copy, so changes made by callers alter what every query
        // sees.
        return mAllNPC;
    }

    public int NpcNums()
    {
        return mAllNPC.Count;
    }

    public void NotifyChangePlayer(Character origPlayer, Character newPlayer)
    {
        // A null original player skips notification; otherwise every listed monster, dead ones
        // included, receives OnPlayerChange.
        if (origPlayer == null)
            return;

        foreach (var item in this.mAllNPC)
        {
            item.OnPlayerChange(origPlayer, newPlayer);
        }
    }

    internal int CombinedMonsterNum()
    {
        int num = 0;
        foreach (var item in mAllNPC)
        {
            if (item.IsCombined)
            {
                num++;
            }
        }
        return num;
    }
}
