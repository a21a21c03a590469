/*
 * Detail panel for one pick-up in the wiki. It shows the sprite, name, type and description it is
 * given and turns clicks on its exit and arrow buttons into events. The left arrow raises
 * OnPreviousButtonClicked and the right arrow raises OnNextButtonClicked. The panel keeps no item
 * index of its own, so paging is decided outside it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class WikiDescriptionView : MonoBehaviour
    {
        public event Action OnNextButtonClicked;
        public event Action OnPreviousButtonClicked;
        public event Action OnExitButtonClicked;
        
        [Header("Buttons")]
        [SerializeField] private Button exitButton;
        [SerializeField] private Button leftArrowButton;
        [SerializeField] private Button rightArrowButton;
        [Header("Images")]
        [SerializeField] private Image pickUpImage;
        [Header("Labels")]
        [SerializeField] private Text pickUpNameTextLabel;
        [SerializeField] private Text pickUpTypeTextLabel;
        [SerializeField] private Text pickUpDescriptionTextLabel;

        /// <summary>
        /// Each event is raised with ?.Invoke, so a click with no subscribers does nothing.
        /// </summary>
        private void Awake()
        {
            exitButton.onClick.AddListener(ApplyExitButtonClickActions);
            leftArrowButton.onClick.AddListener(ApplyLeftArrowButtonClickActions);
            rightArrowButton.onClick.AddListener(ApplyRightArrowButtonClickActions);
        }
        
        /// <summary>
        /// Overwrites all four fields on every call, and nothing is cached.
        /// </summary>
        public void SetPickUpInfo(Sprite pickUpSprite, string pickUpName, string pickUpType, string pickUpDescription)
        {
            pickUpImage.sprite = pickUpSprite;
            pickUpNameTextLabel.text = pickUpName;
            pickUpTypeTextLabel.text = pickUpType;
            pickUpDescriptionTextLabel.text = pickUpDescription;
        }

        private void ApplyExitButtonClickActions()
        {
            OnExitButtonClicked?.Invoke();
        }

        private void ApplyLeftArrowButtonClickActions()
        {
            OnPreviousButtonClicked?.Invoke();
        }

        private void ApplyRightArrowButtonClickActions()
        {
            OnNextButtonClicked?.Invoke();
        }
    }
}
