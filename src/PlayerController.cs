/*
 * Switches the player's touch controls between ground and flight by reading
 * vThirdPersonController.isFlying each frame, showing the fly buttons and jet flames while flying
 * and the ground buttons otherwise. Fly buttons are hidden after a short delay by IWaitButtons,
 * which first resets each button's pressed state. At Start, certain levels read from PlayerPrefs
 * also activate Weapon and hand it to vMeleeManager as the right-hand weapon.
 */
using System.Collections;
using Invector;
using Invector.CharacterController;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Separator("Fly Button")]
    public GameObject[] GroundButtons;
    public GameObject[] FlyButtons;

    [Separator("Fly Sound & Particle")]
    public AudioClip flyUp;
    public GameObject rightFlame;
    public GameObject leftFlame;

    [Separator("Weapon")]
    public GameObject Weapon;

    int _lvlNo;

    void Start()
    {
        _lvlNo = PlayerPrefs.GetInt("CurrentLevel");


        // On any other level, Weapon keeps whatever active state the scene gave it.
        if(_lvlNo==4 || _lvlNo == 10 || _lvlNo == 12 || _lvlNo == 18 || _lvlNo == 18)
        {
            Weapon.SetActive(true);
            GetComponent<vMeleeManager>().SetRightWeapon(Weapon);
        }


    }

    void Update()
    {
        if (GetComponent<vThirdPersonController>().isFlying == true)
        {
            // On take-off the ground buttons hide and the fly buttons show at once; only the
            // switch back on landing is delayed.
            for (int i = 0; i < GroundButtons.Length; i++)
            {
                GroundButtons[i].SetActive(false);
                
            }
            for (int i = 0; i < FlyButtons.Length; i++)
            {
                FlyButtons[i].SetActive(true);
            }


            rightFlame.SetActive(true);
            leftFlame.SetActive(true);

        }
        else
        {
            for (int i = 0; i < GroundButtons.Length; i++)
            {
                GroundButtons[i].SetActive(true);
            }

            // When not flying this starts a new coroutine every frame; each one clears and hides
            // the fly buttons after 0.1 s, unless the hero is flying again by then.
            StartCoroutine(IWaitButtons());
            rightFlame.SetActive(false);
            leftFlame.SetActive(false);

        }
    }

    IEnumerator IWaitButtons()
    {
        yield return new WaitForSeconds(0.1f);
        if (GetComponent<vThirdPersonController>().isFlying == true)
        {
            yield break;
        }
        for (int i = 0; i < FlyButtons.Length; i++)
        {
            // Releases the button's virtual input before hiding it, so a press held as flight ends
            // is not left down.
            FlyButtons[i].GetComponent<UnityStandardAssets.CrossPlatformInput.ButtonHandler>().SetUpState();
            FlyButtons[i].SetActive(false);
        }
    }
   
    /// <summary>
    /// Plays flyUp at the camera at 0.7 volume; nothing in this class calls it.
    /// </summary>
    public void FlyUpSound()
    {
        AudioSource.PlayClipAtPoint(flyUp, Camera.main.transform.position, 0.7f);
    }
}
