// Stand-in for Unity's UnityEngine.Input, Handheld, Screen and LayerMask: device values the player
// or a test sets (acceleration), a logged vibration, a fixed screen size and the project's layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        // Settable by the player stand-in and tests (the device's tilt).
        public static Vector3 acceleration { get; set; }
    }

    public sealed class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, and "ground" = 10: the code assigns NameToLayer("ground") to the
        // ground and raycasts for it with mask 1 << 10.
        private static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "ground", 10 },
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return sLayers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
