using UnityEngine;

namespace BrataRen.Framework.Services.AudioService
{
    /// <summary>
    /// A non-generic variant fixed to Effect. IAudio&lt;TEffectType&gt; offers the same three calls
    /// for any effect type.
    /// </summary>
    public interface Audio : IProvider
    {                  
        
        /// <summary>
        /// play any effect with pitch 1 .
        /// </summary>
        /// <param name="effect"></param>
        void PlayEffect(Effect effect);

        /// <summary>
        /// play any effect with any pitch with volume 1 .
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="pitch"></param>
        void PlayEffectWithPitch(Effect effect, float pitch);

        /// <summary>
        /// play any effect with any volume with pitch 1 .
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="volume"></param>
        void PlayEffectWithVolume(Effect effect, float volume);
    }

    /// <summary>
    /// ShareScreenMenu calls PlayEffect through this interface, with Effect.UI_TAP.
    /// </summary>
    public interface IAudio<TEffectType> : IProvider
    {           
        /// <summary>
        /// play any effect with pitch 1 .
        /// </summary>
        /// <param name="effect"></param>
        void PlayEffect(TEffectType effect);

        /// <summary>
        /// play any effect with any pitch with volume 1 .
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="pitch"></param>
        void PlayEffectWithPitch(TEffectType effect, float pitch);

        /// <summary>
        /// play any effect with any volume with pitch 1 .
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="volume"></param>
        void PlayEffectWithVolume(TEffectType effect, float volume);
    }
}
