/*
 * Writes Application.version into the sibling Text component on Start, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class TextApplicationVersion : MonoBehaviour
{
    private const string Tag = "TextApplicationVersion";

    // Use this for initialization
    void Start()
    {
        var textComp = GetComponent<Text>();

        textComp.text = Application.version;
    }
}
