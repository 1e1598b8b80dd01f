// Stand-in for the character-controller asset, not the asset: only the members that the scripts
// and the example host use. It moves nothing; the host sets health and flight as the game would.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        public float currentHealth;
        public float maxHealth;
    }

    public class vThirdPersonController : vThirdPersonMotor
    {
        public bool isFlying;
    }
}

namespace Invector
{
    public class vMeleeManager : MonoBehaviour
    {
        public GameObject rightWeapon;

        /// <summary>
        /// Keeps the weapon as the one in the right hand.
        /// </summary>
        public void SetRightWeapon(GameObject weapon) => rightWeapon = weapon;
    }
}
