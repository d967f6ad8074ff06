// Stands in for the Standard Assets Grayscale image effect (with the game's own TriggerBlack) on the main camera. There
// is no renderer: the component keeps how gray the picture is and counts the calls that turn it black.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
        /// <summary>
        /// 0 shows the colours, 1 the picture fully gray.
        /// </summary>
        public float effectAmount;

        /// <summary>
        /// How many times TriggerBlack was called; read by tests in place of the screen.
        /// </summary>
        public int triggerBlackCount { get; private set; }

        public void TriggerBlack()
        {
            triggerBlackCount++;
        }
    }
}
