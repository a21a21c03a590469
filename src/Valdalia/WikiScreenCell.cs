/*
 * Wiki grid cell that reports its index when clicked and can be dimmed as unavailable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class WikiScreenCell : MonoBehaviour
    {
        public event Action<int> OnButtonClicked;
        
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Button cellButton;
        [SerializeField] private Image cellImage;
        [SerializeField] private Text cellTextLabel;

        private int cellIndex;

        private void Awake()
        {
            // The lambda reads cellIndex at click time, so a Setup that runs after Awake changes
            // the index that gets reported.
            cellButton.onClick.AddListener(() =>
            {
                OnButtonClicked?.Invoke(cellIndex);
            });
        }
        
        public void Setup(int cellIndex, Sprite cellSprite, string cellText, bool isCellValid)
        {
            this.cellIndex = cellIndex;
            
            // The image and the label are optional, and a cell without them still stores its
            // index.
            if (cellImage != null)
            {
                cellImage.sprite = cellSprite;
            }
            
            if (cellTextLabel != null)
            {
                cellTextLabel.text = cellText;
            }

            // An invalid cell has its button disabled and is drawn at half opacity, while a valid
            // setup leaves both as they are.
            if (!isCellValid)
            {
                cellButton.enabled = false;
                canvasGroup.alpha = 0.5f;
            }
        }
    }
}
