using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The client's device, driven by lines of text: <c>click name [n]</c> (the enabled Button of the visible, interactable
    /// object of that name; the n-th <c>dump</c> marks when several share it, the last one without n), <c>type name
    /// text</c> (an InputField's text, which fires its change event), <c>key KeyCode</c> (the key is down for one frame),
    /// <c>dump</c> (the visible UI: each object with a button to press, an input field or a shown text, indented under its
    /// screen).
    /// Each runs on the frame loop's thread; <c>wait seconds</c> and <c>quit</c> are the caller's, who lets the loop run
    /// meanwhile or stops it.
    /// </summary>
    public static class DeviceCommands
    {
        public static void Run(string line, TextWriter output)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    var target = argument.Split(' ');
                    var button = target.Length == 2 && int.TryParse(target[1], out var n)
                        ? Find<Button>(target[0]).ElementAtOrDefault(n - 1)
                        : Find<Button>(argument).LastOrDefault();
                    if (button == null) output.WriteLine($"no button to click named {argument}");
                    else button.onClick.Invoke();
                    break;
                case "type":
                    var words = argument.Split(new[] { ' ' }, 2);
                    var field = Find<InputField>(words[0]).LastOrDefault();
                    if (field == null) output.WriteLine($"no input field named {words[0]}");
                    else field.text = words.Length > 1 ? words[1] : "";
                    break;
                case "key":
                    if (Enum.TryParse(argument, true, out KeyCode key)) Device.PressKey(key);
                    else output.WriteLine($"no key {argument}");
                    break;
                case "dump":
                    foreach (var (gameObject, depth, interactable) in Visible())
                        if (depth == 0 || Describe(gameObject, interactable) != null)
                            output.WriteLine(new string(' ', 2 * depth) + gameObject.name + Describe(gameObject, interactable));
                    break;
                default:
                    output.WriteLine($"unknown command: {line.Trim()} (click, type, key, wait, dump, quit)");
                    break;
            }
        }

        /// <summary>The seconds of a <c>wait</c> line, or null for any other line.</summary>
        public static float? WaitSeconds(string line)
        {
            var parts = line.Trim().Split(' ');
            return parts.Length == 2 && parts[0] == "wait" && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) ? seconds : (float?)null;
        }

        private static string Describe(GameObject gameObject, bool interactable)
        {
            if (gameObject.GetComponent<InputField>() is InputField field) return $" [input] \"{field.text}\"";
            if (Usable<Button>(gameObject, interactable) != null) return " [button]";
            var label = gameObject.GetComponent<Text>();
            var text = label != null && label.enabled ? label.text : null;
            return string.IsNullOrEmpty(text) ? null : $": \"{text.Replace("\n", " ")}\"";
        }

        /// <summary>The usable T of each shown object of that name, in <c>dump</c>'s order.</summary>
        private static IEnumerable<T> Find<T>(string name) where T : Selectable =>
            Visible().Where(v => v.gameObject.name == name).Select(v => Usable<T>(v.gameObject, v.interactable))
                .Where(c => c != null);

        /// <summary>The object's T where it can be used (enabled, interactable, under no blocking canvas group), else null.</summary>
        private static T Usable<T>(GameObject gameObject, bool interactable) where T : Selectable =>
            gameObject.GetComponent<T>() is T c && interactable && c.enabled && c.interactable ? c : null;

        /// <summary>The objects of the main canvas that are shown (active, under no transparent canvas group), screen roots at depth 0.</summary>
        private static IEnumerable<(GameObject gameObject, int depth, bool interactable)> Visible()
        {
            var canvas = (MainCanvas)UnityEngine.Object.FindObjectOfType(typeof(MainCanvas));
            if (canvas == null) return Enumerable.Empty<(GameObject, int, bool)>();
            var found = new List<(GameObject, int, bool)>();
            foreach (Transform container in canvas.transform)
            foreach (Transform root in container)
                Collect(root, 0, true, found);
            return found;
        }

        private static void Collect(Transform transform, int depth, bool interactable, List<(GameObject, int, bool)> found)
        {
            var gameObject = transform.gameObject;
            var group = gameObject.GetComponent<CanvasGroup>();
            if (!gameObject.activeInHierarchy || group != null && group.alpha <= 0f) return;
            interactable &= group == null || group.interactable;
            found.Add((gameObject, depth, interactable));
            foreach (Transform child in transform) Collect(child, depth + 1, interactable, found);
        }
    }
}
