// A stand-in for the Unity engine: the UI, TextMeshPro, pointer events and scene loading.
using System;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>What the inspector wires the button to; the host calls it on a click.</summary>
        public Action onClick;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>Loads over the host's list of scenes in build order; a load takes effect at the frame's end.</summary>
    public static class SceneManager
    {
        public static string[] buildOrder = new string[0];
        /// <summary>The host's builder of a scene, by name.</summary>
        public static Action<string> build;
        static string active, next;

        public static void LoadScene(string sceneName) => next = sceneName;
        public static void LoadScene(int sceneBuildIndex) => next = buildOrder[sceneBuildIndex];
        public static Scene GetActiveScene() => new Scene { buildIndex = Array.IndexOf(buildOrder, active) };

        /// <summary>Takes a pending load into effect: the engine does so at a frame's end, the host at its start.</summary>
        public static void Load()
        {
            if (next != null)
            {
                active = next;
                next = null;
                Engine.Clear();
                Console.WriteLine("Scene: " + active);
                build(active);
                Engine.StartScripts();
            }
        }
    }
}
