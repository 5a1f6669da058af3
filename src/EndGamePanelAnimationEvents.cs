/*
 * Public hook that plays AudioManager's collision sound when invoked.
 */
using UnityEngine;




public class EndGamePanelAnimationEvents : MonoBehaviour
{
    public void PlayHitAudio()
    {
        AudioManager.Instance.PlayCollision();
    }
}
