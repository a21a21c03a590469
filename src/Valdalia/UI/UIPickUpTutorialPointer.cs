/*
 * Holds the label of a tutorial pointer; SetText writes to it and does nothing when no Text is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia.UI
{
    public class UIPickUpTutorialPointer : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField]
        private Text textField;

        public void SetText(string text)
        {
            if (textField != null)
            {
                textField.text = text;
            }
        }
    }
}
