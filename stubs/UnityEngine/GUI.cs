// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility, GUISkin, GUIStyle).
// Nothing is rendered: each call made in OnGUI is recorded for the host's `show`, and a button that
// the host queued with `gui` returns true once.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        public static bool enabled = true;
        public static Color color = Color.white;
        /// <summary>What the last frame's OnGUI calls drew, one line a call, indented by group.</summary>
        public static readonly List<string> drawn = new();
        static string clickLabel;
        static int clickNumber, seen, depth;

        /// <summary>Clicks the Nth button of that label in the next OnGUI.</summary>
        public static void Click(string label, int number)
        {
            clickLabel = label;
            clickNumber = number;
        }

        internal static void BeginFrame()
        {
            drawn.Clear();
            seen = depth = 0;
        }

        internal static void EndFrame() => clickLabel = null;

        internal static void Record(string call) => drawn.Add(new string(' ', 2 * depth) + call);

        internal static bool Pressed(string label)
        {
            Record("button \"" + label + "\"");
            if (label != clickLabel || ++seen < clickNumber) return false;
            clickLabel = null;
            return true;
        }

        public static void BeginGroup(Rect position)
        {
            Record("group " + position);
            depth++;
        }

        public static void EndGroup() => depth--;

        public static void Box(Rect position, string text) => Record("box \"" + text + "\" " + position);

        public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) =>
            Record("texture " + image?.name + " " + position + (color.Equals(Color.white) ? "" : " color " + color));
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Record("label \"" + text + "\"");
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(text);

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            GUI.Record("slider " + value);
            return value;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) => new();
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) => new Rect(0, 0, width, height);
    }
}
