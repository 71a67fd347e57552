/*
 * Detaches a monster's arms and head. On Awake it finds the three child parts by name suffix.
 * Breaking a part hides it, spawns a separate physics piece from a prefab path built from the
 * monster name plus that suffix, flings it, and plays blood and sound. While more than
 * MinCombineNums NPCs exist, Update bakes the monster's skinned meshes into one combined renderer.
 * After that, parts are removed through the baker, and Dissolve, Destroy and GetRealRenderGo act
 * on the baked result. Spawned pieces collect in BrokenBodies so they are dissolved and destroyed
 * along with the monster.
 */
using UnityEngine;

using System.Collections.Generic;

public class BrokenBody : MonoBehaviour
{
    const float CombineDelta = 1.0f;
    const int MinCombineNums = 5;
    const string lArmName = "_02";
    const string rArmName = "_01";
    const string headName = "_03";
    const float force = 5.0f;
    const string brokenTag = "BrokenBody";
    bool alreadyCombine = false;
    /// <summary>
    /// Static, so every BrokenBody shares it: the first monster to bake in a frame sets it, and any
    /// other monster sees less than CombineDelta elapsed and waits, so at most one bake starts per
    /// second.
    /// </summary>
    static float lastCombineTime = 0;

    string goName;
    Monster me;
    GameObject leftArm, rightArm, head;

    public List<GameObject> BrokenBodies = new List<GameObject>();
    MB2_MeshBaker meshBaker;

    void Awake()
    {
        InitBase();
        InitBody();
    }
	
    void Update()
    {
        // At five NPCs or fewer nothing is baked; a sixth NPC allows baking.
        if (MonsterGenerator.Instance.NpcNums() <= MinCombineNums)  return;

        // alreadyCombine limits each monster to one bake, and monsters missing any of the three
        // parts never bake.
        if (HaveBrokenBody() && !alreadyCombine && (Time.time - lastCombineTime) > CombineDelta)
        {
            InitMeshBaker();
            alreadyCombine = true;
            lastCombineTime = Time.time;
        }
    }

    void InitBase()
    {
        goName = gameObject.name;
        // Stripping Unity's "(Clone)" suffix lets goName match the prefab name used in the
        // "DeadBody/" path.
        goName = goName.Replace("(Clone)", string.Empty);
        me = gameObject.GetComponent<Monster>();

    }
    void InitBody()
    {
        // The name tests run in the order "_02", "_01", "_03", so a name containing two of them
        // goes to the first match, and when several children match, the last one visited is kept.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.name.Contains(lArmName))
            {
                leftArm = child.gameObject;
            }
            else if (child.name.Contains(rArmName))
            {
                rightArm = child.gameObject;
            }
            else if (child.name.Contains(headName))
            {
                head = child.gameObject;
            }
        }

        BrokenBodies.Clear();
        if (!HaveBrokenBody())
        {
            LogManager.LogWarning(goName + "没有肢体破碎组件。");
        }
    }
    bool HaveBrokenBody()
    {
        return leftArm != null && rightArm != null && head != null;
    }

    void ShowBrokenBody(Vector3 pos, Vector3 dir, string bodyName)
    {
        // For example, goName "M" and bodyName "_02" give "DeadBody/M_02".
        string path = "DeadBody/" + goName + bodyName;
        GameObject go = GameGoManager.Instance.InstantGo(path);
        if (go == null)
        {
            LogManager.LogWarning("找不到破碎组件：" + path);
            return;
        }
        MeshRenderer[] renderers = go.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer render in renderers)
        {
            // Inactive renderers are skipped; Unity only allows convex mesh colliders on a moving
            // non-kinematic Rigidbody.
            if (!render.gameObject.activeSelf) continue;
            render.useLightProbes = true;
            MeshCollider meshCollider = render.collider as MeshCollider;
            meshCollider.convex = true;
        }

        go.transform.position = pos;
        Rigidbody rigidbody = go.GetComponentInChildren<Rigidbody>();
        if(rigidbody == null)
        {
            rigidbody = go.AddComponent<Rigidbody>();
        }
        // VelocityChange ignores mass, so arms leave sideways at force*2 = 10 units per second and
        // the head rises at 1 unit per second. One random value between 0 and 1 is applied as
        // torque on all three axes.
        rigidbody.AddForce(dir, ForceMode.VelocityChange);
        float rdmTorque = Random.Range(0.0f, 1.0f);
        rigidbody.AddTorque(rdmTorque, rdmTorque, rdmTorque, ForceMode.VelocityChange);

        BrokenBodies.Add(go);
    }

    public void BrokenLeftArm()
    {
        // Returns when the arm was never found or is already deactivated.
        if (leftArm == null || !leftArm.activeSelf) return;

        DestroyBody(leftArm);
        // The left arm flies along the negative local right axis and the right arm along the
        // positive one.
        ShowBrokenBody(me.transform.position, -gameObject.transform.right.normalized * force * 2, lArmName);

        GameGoManager.Instance.GenerateEffect("BloodLArm", me.root_LeftArm.transform, Vector3.zero, 10);
        Utility.ChangeTagsRecursively(me.root_LeftHand.transform, brokenTag);
        me.PlayAudioByName(Define.Sound_BrokenBody);
    }
    public void BrokenRightArm()
    {
        if (rightArm == null || !rightArm.activeSelf) return;

        DestroyBody(rightArm);
        ShowBrokenBody(me.transform.position, gameObject.transform.right.normalized * force * 2, rArmName);

        GameGoManager.Instance.GenerateEffect("BloodRArm", me.root_RightArm.transform, Vector3.zero, 10);
        Utility.ChangeTagsRecursively(me.root_RightHand.transform, brokenTag);
        me.PlayAudioByName(Define.Sound_BrokenBody);
    }
    public void BrokenHead()
    {
        if (head == null || !head.activeSelf) return;

        SceneCamera.Instance.PlayBulletTimeAnim(me, 3);
        
        DestroyBody(head);
        ShowBrokenBody(me.transform.position, gameObject.transform.up.normalized, headName);

        GameGoManager.Instance.GenerateEffect("BloodNeck", me.root_Neck.transform, Vector3.zero, 10);
        me.PlayAudioByName(Define.Sound_BrokenBody);
    }

    public void BrokenByHp(float hpPer, int monsterLevel)
    {
        // Below 70% health, and only when the player check for this level passes, the right arm
        // breaks with 30% chance and the left otherwise; for example, hpPer 0.5 reaches the checks
        // but 0.8 does not.
        if (hpPer < 0.7f)
        {
            //概率掉落肢体
            if (PlayerManager.Instance.IsRandomWeaponBrokenBody(monsterLevel))
            {
                if (Utility.Probability(0.3f))
                {
                    BrokenRightArm();
                }
                else
                {
                    BrokenLeftArm();
                }
            }
        }


    }


    void InitMeshBaker()
    {
        meshBaker = gameObject.AddComponent<MB2_MeshBaker>();
        // Reuses the texture bake results of DynamicCombineMonster's monster baker.
        meshBaker.textureBakeResults = DynamicCombineMonster.Instance.meshbakerMonster.textureBakeResults;
        meshBaker.renderType = DigitalOpus.MB.Core.MB_RenderType.skinnedMeshRenderer;
        meshBaker.doTan = false;
        CombineBodies();
    }

    void CombineBodies()
    {
        List<GameObject> objsToCombine = new List<GameObject>();

        SkinnedMeshRenderer[] skinnedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
        {
            // Reading renderer.material yields an instanced copy whose name Unity marks with
            // "(Instance)". Such materials are swapped for what Utility.LoadOriginalMaterial
            // returns before baking.
            if (renderer.material.name.Contains("Instance"))
            {
                renderer.material = Utility.LoadOriginalMaterial(renderer.material.name);
            }
            objsToCombine.Add(renderer.gameObject);
        }
        meshBaker.AddDeleteGameObjects(objsToCombine.ToArray(), null);
        meshBaker.Apply();

        // The combined mesh now does the drawing; updateWhenOffscreen keeps its bounds following
        // the animation.
        SkinnedMeshRenderer skinnedMesh = meshBaker.resultSceneObject.GetComponentInChildren<SkinnedMeshRenderer>();
        skinnedMesh.updateWhenOffscreen = true;
        skinnedMesh.useLightProbes = true;
    }

    /// <summary>
    /// 需要在Apply之前调用此函数，才有效
    /// </summary>
    void DestroyBody(GameObject bodyGo)
    {
        // Once a baker exists, the part is deleted from the combined mesh and the result
        // re-applied. Before that, deactivating the part is enough to hide it.
        if (meshBaker)
        {
            GameObject[] toDelete = { bodyGo };
            meshBaker.AddDeleteGameObjects(null, toDelete);
            meshBaker.Apply();
        }
        else
        {
            bodyGo.SetActive(false);
        }
    }

    internal void Dissolve()
    {
        // After baking, only the combined result object draws the body, so that is what dissolves.
        if (meshBaker)
        {
            Utility.SetSkinnedMeshDissolve(meshBaker.resultSceneObject, Color.white);
        }

        foreach (GameObject go in BrokenBodies)
        {
            Utility.SetMeshDissolve(go, Color.white);
        }
    }
    internal void Destroy()
    {
        // Only baked monsters own a separate result object to destroy.
        if (meshBaker)
        {
            GameObject.Destroy(meshBaker.resultSceneObject);
        }
        foreach (GameObject go in BrokenBodies)
        {
            GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// 获得残肢的实际渲染对象
    /// </summary>
    public GameObject GetRealRenderGo()
    {
        // Returns the baked result if a bake happened, otherwise the monster itself.
        if (meshBaker)
        {
            return meshBaker.resultSceneObject;
        }
        else
        {
            return gameObject;
        }


    }
}
