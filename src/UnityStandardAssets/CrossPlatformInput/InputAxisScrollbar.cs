/*
 * Maps value v to 2v-1, so 0..1 becomes -1..1 (0.75 gives 0.5), and sets the cross-platform axis
 * named by axis to it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;

        private void Update()
        {
        }


        public void HandleInput(float value)
        {
            CrossPlatformInputManager.SetAxis(axis, value*2 - 1);
        }

    }
}
