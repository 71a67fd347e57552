/*
 * Runs two roll skills in sequence while fading the character out and back in. Init builds roll1
 * and roll2 from PlayerManager's configs, starts roll1 and swaps every child renderer's material
 * to a transparent shader. Each tick advances the current skill. When roll1 finishes, it is
 * released, roll2 starts and the character is moved forward up to RollDistance. Alpha is written
 * to all stored materials every tick. Release restores the saved shaders and alpha, then releases
 * whichever skill is current.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandWizardRoll : CommandBase
{
    float accuTime = 0;
    Vector3 moveDir = Vector3.zero;
    static float maxLife = 0.6f;
    static float RollDistance = 8f;

    CommandSkill roll1;
    CommandSkill roll2;
    CommandSkill cmd;

    /// <summary>
    /// Opacity on a 0–255 scale, divided by 255 when written to material colours.
    /// </summary>
    float alpha = 255;
    bool fadingIn = false;

    List<Material> allMaterials;
    List<Shader> oldShaders;
    List<float> oldAlpha;
    
    public CommandWizardRoll(Character me)
        : base(me)
    { }

    public override void Init()
    {        
        roll1 = new CommandSkill(PlayerManager.Instance.wiRoll1, Me);
        roll2 = new CommandSkill(PlayerManager.Instance.wiRoll2, Me);
        cmd = roll1;
        cmd.Init();
        startTime = TimeSystem.Instance.GetTimeNow();
        
        ChangeTransparentShader();
    }

    /// <summary>
    /// Switches each child renderer to a transparent shader so alpha fading shows. The shader and
    /// alpha are stored at the same index as the material so RestoreShaders can restore each one.
    /// </summary>
    void ChangeTransparentShader()
    {
        allMaterials = new List<Material>();
        oldShaders = new List<Shader>();
        oldAlpha = new List<float>();
        Renderer[] allRenders = Me.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in allRenders)
        {
            Material mat = render.material;
            oldShaders.Add(mat.shader);
            if (mat.HasProperty("_Color"))
            {
                oldAlpha.Add(mat.color.a);
            }
            else
            {
                // Materials without _Color get 255 here, but RestoreShaders only writes alpha back
                // where _Color exists.
                oldAlpha.Add(255f);
            }
            mat.shader = Shader.Find("Transparent/Diffuse");
            allMaterials.Add(mat);
        }
    }

    void RestoreShaders()
    {
        for (int i = 0; i < allMaterials.Count; i++)
        {
            Material mat = allMaterials[i];
            mat.shader = oldShaders[i];
            if (mat.HasProperty("_Color"))
            {
                Color c = mat.color;
                c.a = oldAlpha[i];
                mat.color = c;
            }
        }
    }

	public override void Tick()
	{
        if (!cmd.Finish)
        {
            cmd.Tick();
        }
        else
        {
            // Only the roll1 to roll2 switch happens here; a finished roll2 ends the whole
            // command.
            if (cmd == roll1)
            {
                cmd.Release();
                cmd = roll2;
                cmd.Init();
                RaycastHit hitInfo;
                // Casts from 0.1 units above the character's position along its forward direction,
                // up to RollDistance, against layer mask 1, which covers layer 0 only.
                if (Physics.Raycast(Me.gameObject.transform.position + new Vector3(0, 0.1f, 0), Me.gameObject.transform.forward, out hitInfo, RollDistance, 1))
                {
                    // On a hit the character lands one unit short of the hit point along forward;
                    // e.g. a wall 5 units ahead puts it 4 units forward.
                    Me.gameObject.transform.position = hitInfo.point - Me.gameObject.transform.forward;
                }
                else
                {
                    // With nothing hit, the character moves the full 8 units forward.
                    Me.gameObject.transform.position +=  Me.gameObject.transform.forward * RollDistance;
                }

            }
            else
            {
                Finish = true;
            }
        }
        
        // Alpha falls at 255 per unit of delta time, so it goes from 255 to 0 in about one second;
        // fadingIn is never reset, so alpha rises from then on.
        float v = -255f * TimeSystem.Instance.GetDeltaTime(true);
        if (fadingIn)
        {
            v = -v;
        }
        alpha += v;
        if (alpha <= 0)
            fadingIn = true;
        foreach (Material mat in allMaterials)
        {
            Color c = mat.color;
            c.a = alpha / 255;
            mat.color = c;
        }
	}

    public override void Release()
    {
        // Undoes ChangeTransparentShader, including the alpha saved per material, before the
        // current roll skill is released.
        RestoreShaders();
        cmd.Release();
    }
}
