using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Unscaled clock: keeps running while Time.timeScale is 0 (the game is paused).
    /// </summary>
    public static class RealTime
    {
        public static float time
        {
            get { return Time.realtimeSinceStartup; }
        }

        public static float deltaTime
        {
            get { return Time.unscaledDeltaTime; }
        }
    }
}
