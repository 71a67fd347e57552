/*
 * Skill version of the wizard roll fade. Before the base skill starts, each child renderer without
 * a particle system gets a transparent shader. Each tick, alpha fades out at twice
 * CommandWizardRoll's rate and then back in. Release restores the saved shaders and alpha before
 * releasing the base skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class WizardRollSkill : CommandSkill
{
    float alpha = 255;
    bool fadingIn = false;

    List<Material> allMaterials;
    List<Shader> oldShaders;
    List<float> oldAlpha;

    public WizardRollSkill(DBC_SKILL_CFG skill, Character me)
        : base(skill, me)
    { }

    public override void Init()
    {
        // The shader swap runs before base.Init and is undone before base.Release, so the base
        // skill starts and ends inside the transparent window.
        ChangeTransparentShader();
        base.Init();
    }

    public override void Tick()
    {
        base.Tick();

        // At 510 per unit of delta time, alpha goes from 255 to 0 in about half a second; fadingIn
        // never resets, so alpha keeps rising after that.
        float v = -255f * TimeSystem.Instance.GetDeltaTime(true) * 2;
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
        RestoreShaders();
        base.Release();
    }

    void ChangeTransparentShader()
    {
        allMaterials = new List<Material>();
        oldShaders = new List<Shader>();
        oldAlpha = new List<float>();
        Renderer[] allRenders = Me.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in allRenders)
        {
            // Renderers on objects with a particle system keep their shader and stay out of all
            // three lists, so neither fading nor restoring touches them.
            if (render.gameObject.particleSystem != null)
            {
                continue;
            }
            Material mat = render.material;
            // oldShaders and oldAlpha share indices with allMaterials, and RestoreShaders relies on
            // this.
            oldShaders.Add(mat.shader);
            if (mat.HasProperty("_Color"))
            {
                oldAlpha.Add(mat.color.a);
            }
            else
            {
                // 255 is stored for materials without _Color, but RestoreShaders only writes alpha
                // back where _Color exists.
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
}
