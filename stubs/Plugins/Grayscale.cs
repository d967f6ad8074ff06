// Stands in for the Standard Assets Grayscale image effect (with the game's own TriggerBlack) on the main camera. There
// is no renderer: the component keeps how gray the picture is, and turning it black has nothing to draw.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
        /// <summary>
        /// 0 shows the colours, 1 the picture fully gray.
        /// </summary>
        public float effectAmount;

        public void TriggerBlack()
        {
        }
    }
}
