// A stand-in for the Unity engine's immediate-mode GUI: what a frame draws is kept, in order, as that
// frame's screen, and what the user typed or clicked is handed in at the next frame's OnGUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // The last frame's labels, numbered text fields and buttons.
        public static readonly List<string> screen = new List<string>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static string clicked;
        static int fields;

        // Types text into the field numbered so on the screen.
        public static void Type(int field, string text)
        {
            typed[field] = text;
        }

        public static void Click(string caption)
        {
            clicked = caption;
        }

        internal static void BeginFrame()
        {
            screen.Clear();
            fields = 0;
        }

        internal static void EndFrame()
        {
            typed.Clear();
            clicked = null;
        }

        public static void Label(Rect position, string text)
        {
            screen.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, text);
        }

        public static string TextField(Rect position, string text)
        {
            int field = fields++;
            if (typed.TryGetValue(field, out string typedText))
            {
                text = typedText;
            }
            screen.Add("#" + field + ": " + text);
            return text;
        }

        // True once, for the button that was clicked.
        public static bool Button(Rect position, string text)
        {
            screen.Add("[" + text + "]");
            if (clicked != text)
            {
                return false;
            }
            clicked = null;
            return true;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            screen.Add(text);
            func(id);
            return clientRect;
        }
    }
}
