// Stand-in for Unity's UI and scene manager, not the engine: the UI parts hold their values and draw
// nothing; a scene is built by the builder that the example registers for its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The part of the scene files: how each scene is built, registered by the example.
        /// </summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string s_pending;
        static Scene s_active;

        public static Scene GetActiveScene() => s_active;

        /// <summary>
        /// Takes effect at the end of the frame: every object not kept is dropped, then the scene is built.
        /// </summary>
        public static void LoadScene(string sceneName) { s_pending = sceneName; }

        internal static void LoadPending()
        {
            if (s_pending == null)
                return;
            foreach (GameObject go in GameObject.s_all.Where(g => g.transform.parent == null && !g.m_kept).ToList())
                go.DestroyNow();
            s_active.name = s_pending;
            s_pending = null;
            builders[s_active.name]();
        }
    }
}
