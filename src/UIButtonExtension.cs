/*
 * Applies a TextStyle to the first Text found on a button or its children, and logs a warning with
 * the button's name when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIButtonExtension
{
    public static void SetTextStyle(this Button button, TextStyle textStyle)
    {
        Text text = button.GetComponentInChildren<Text>();

        if (text == null)
        {
            Debug.LogWarning(string.Format("Missing text handler on <{0}>", button.name));
            return;
        }

        text.SetTextStyle(textStyle);
    }
}
