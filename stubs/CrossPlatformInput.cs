// Stand-in for the touch-button asset, not the asset: a button that is pressed or released.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        public bool pressed;

        public void SetUpState() => pressed = false;
    }
}
