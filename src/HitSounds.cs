/*
 * Plays the right punch, left punch, kick and weapon-hit clips as one-shot sounds at the main
 * camera's position, so each sounds equally loud wherever the hit happens.
 */
using UnityEngine;

public class HitSounds : MonoBehaviour
{
    public AudioClip RPunch;
    public AudioClip LPunch;
    public AudioClip RKick;

    public AudioClip Hit;

    public void RightPunch()
    {
        AudioSource.PlayClipAtPoint(RPunch, Camera.main.transform.position);
    }

    public void LeftPunch()
    {
        AudioSource.PlayClipAtPoint(LPunch, Camera.main.transform.position);
    }

    public void Kick()
    {
        AudioSource.PlayClipAtPoint(RKick, Camera.main.transform.position);

    }

    public void WeaponHit()
    {
        AudioSource.PlayClipAtPoint(Hit, Camera.main.transform.position);

    }
   
}
