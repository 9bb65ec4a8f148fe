// Stand-in for Unity's UI components (UnityEngine.UI): only the members that src/ and example/ use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// Does nothing here, while Unity resizes the image to its sprite's own size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public readonly ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(call => call());
        }
    }
}
