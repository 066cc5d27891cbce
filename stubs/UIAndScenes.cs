// Part of the plain stand-in for the Unity engine, not Unity: UI text and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Filled by the host: each entry builds one scene.
        public static List<Action> scenesInBuild = new List<Action>();
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var o in GameObject.all) o.destroyed = true;
            GameObject.all.Clear();
            active = sceneBuildIndex;
            scenesInBuild[sceneBuildIndex]();
        }
    }
}
