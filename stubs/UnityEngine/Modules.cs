// Stand-in for the Unity engine: the UI, AI and SceneManagement members that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public float fillAmount = 1; }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        internal bool going;
        Vector3 target;
        public Vector3 destination { get { return target; } set { target = value; going = true; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host names the builder of each scene.
        public static Dictionary<string, Action> scenes = new();
        internal static string pending;
        public static void LoadScene(string sceneName) { pending = sceneName; }
    }
}
