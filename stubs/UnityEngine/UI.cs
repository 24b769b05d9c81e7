// A plain stand-in for the Unity engine's UI and events, not Unity itself. Nothing is drawn: setting a
// Text or an Image's sprite prints one line once its scene has loaded.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string value = "";

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                if (!SceneManager.building)
                    Console.WriteLine("[text] " + gameObject.name + ": " + value);
            }
        }
    }

    public class Image : Behaviour
    {
        private Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set
            {
                shown = value;
                if (!SceneManager.building)
                    Console.WriteLine("[image] " + gameObject.name + ": " + value?.name);
            }
        }

        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1f;

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>
        /// Unlike Unity's Image, which leaves its size alone when there is no sprite, this throws
        /// with no sprite, and it takes the rect size as it is, with no pixelsPerUnit scaling.
        /// </summary>
        public void SetNativeSize() => rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
