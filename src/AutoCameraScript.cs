/*
 * Trigger volume for the current player only: when the player's object enters it, the scene camera
 * is told to animate to destTransform's rotation over CameraAnimationTime seconds.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AutoCameraScript : MonoBehaviour
{

    public Transform destTransform;
    public float CameraAnimationTime = 0.2f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerManager.Instance.CurrentPlayer.gameObject)
        {
            // 镜头变换
            SceneCamera.Instance.SetCameraAnimation(destTransform.rotation, -1f, CameraAnimationTime);
        }


    }

    /// <summary>
    /// Leaving the volume does nothing.
    /// </summary>
    void OnTriggerExit(Collider other)
    {

    }
}
