// Stand-in for Unity's UI, events, event-system and scene-management modules: only the members the
// scripts call. Nothing is drawn; buttons are clicked by GameHost (stubs/GameHost.cs).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>What the pointer reports to a handler.</summary>
    public class PointerEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;
        public bool raycastTarget = true;
        public void SetNativeSize() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the frame, as the player does.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
