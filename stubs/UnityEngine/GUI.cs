// Stand-in for Unity's immediate-mode GUI: nothing is drawn; what OnGUI draws in a frame is recorded (GUI.Drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIContent { public string text; public GUIContent(string text) { this.text = text; } }
    /// <summary>Copying text goes to the clipboard, kept here (TextEditor.Clipboard).</summary>
    public class TextEditor
    {
        public static string Clipboard = "";
        public GUIContent content = new GUIContent("");
        public void OnFocus() { }
        public void Copy() { Clipboard = content.text; }
    }

    public static class GUI
    {
        /// <summary>What was drawn in the last frame's OnGUI calls: texture names and button captions, in order.</summary>
        public static readonly List<string> Drawn = new List<string>();
        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Drawn.Add(image == null ? "null" : image.name); }
        public static bool Button(Rect position, string text) { Drawn.Add(text); return false; }
    }
}
