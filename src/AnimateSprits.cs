/*
 * Flips the UITexture on the same GameObject through AllTextures in order, showing one texture
 * every deltaTime seconds and looping back to the first.
 */
using UnityEngine;

/// <summary>
/// 序列帧动画类
/// </summary>
public class AnimateSprits : MonoBehaviour 
{
    public Texture[] AllTextures;
    private int index = 0;

    public float deltaTime = 0.2f; // 每个帧图像的间隔时间
    private float lastTime;
    private UITexture uiTex;

	void Start () 
    {
        lastTime = Time.time;
        uiTex = gameObject.GetComponent<UITexture>();
	}

    void Update()
    {
        if (Time.time - lastTime > deltaTime)
        {
            lastTime = Time.time; 
            uiTex.mainTexture = AllTextures[index++];
            // After the last texture the index wraps to 0, so with 3 textures it runs 0, 1, 2, 0.
            index = index >= AllTextures.Length ? 0 : index;
        }
    }
}
