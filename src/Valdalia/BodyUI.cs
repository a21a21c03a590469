/*
 * Keeps a body's name label readable and upright. Each frame, Update scales the name canvas in
 * proportion to the camera's orthographic size, so the label keeps its on-screen size as the
 * camera zooms. It also resets the object's world rotation, so the label stays level while the
 * body turns. SetBodySize moves the label up in proportion to body size and sorts its canvas with
 * the same formula BodyRenderer uses. Awake records the baselines these calculations multiply
 * from, and it reads the injected GameCameraSettings, so injection must have happened by then.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia
{
    public class BodyUI : MonoBehaviour
    {
        public Text PlayerName => playerName;
        public Text EffectText => effectText;
        
        private const char SeparatingSymbol = '|';

        [Header("Name")]
        [SerializeField]
        private Canvas playerNameCanvas;
        [SerializeField]
        private Text playerName;

        [Header("Effects")]
        [SerializeField]
        private Text effectText;

        private GameCameraSettings gameCameraSettings;
        private Vector3 cachedPlayerNameScale = Vector3.zero;
        private Camera cachedMainCamera;
        private Transform cachedTransform;
        private Transform cachedPlayerNameTransform;
        private float cameraRatio;
        private float startPlayerNamePositionY;

        [Inject]
        public void Construct(GameCameraSettings gameCameraSettings)
        {
            this.gameCameraSettings = gameCameraSettings;
        }

        private void Awake()
        {
            cachedTransform = transform;
            cachedMainCamera = Camera.main;
            cachedPlayerNameTransform = playerNameCanvas.transform;
            startPlayerNamePositionY = cachedPlayerNameTransform.localPosition.y;
            // This is the scale per unit of zoom. For example, a start scale of 0.01 with
            // StartZoom 5 gives 0.002, so at orthographic size 10 the label scale becomes 0.02,
            // twice the start.
            cameraRatio = playerNameCanvas.transform.localScale.x / gameCameraSettings.StartZoom;
        }

        private void Update()
        {
            // If no main camera existed at Awake, the label keeps its prefab scale.
            if (cachedMainCamera != null)
            {
                var scaleValue = cachedMainCamera.orthographicSize * cameraRatio;
                cachedPlayerNameScale.Set(scaleValue, scaleValue, scaleValue);
                playerNameCanvas.transform.localScale = cachedPlayerNameScale;
            }

            // Resetting the world rotation each frame cancels any rotation inherited from the
            // parent body.
            cachedTransform.rotation = Quaternion.identity;
        }

        public void SetBodySize(float size)
        {
            // This uses the same factor as BodyRenderer, so the name sorts at the same level as
            // its body.
            playerNameCanvas.sortingOrder = (int)(size * LayersConstants.BodyLayerOrderFactor);

            var localPosition = cachedPlayerNameTransform.localPosition;
            // The height is scaled from the Awake baseline, not the current value, so repeated
            // calls do not compound. For example, a baseline of 0.6 with size 2 gives 1.2.
            var playerNamePositionY = startPlayerNamePositionY * size;
            localPosition.y = playerNamePositionY;
            cachedPlayerNameTransform.localPosition = localPosition;
        }

        public void SetPlayerName(string name)
        {
            playerName.text = name;
        }

        public void SetActive(bool isActive)
        {
            playerName.enabled = isActive;
            // The effect text is optional, so a body without one only toggles the name.
            if(effectText != null)
            {
                effectText.enabled = isActive;
            }
        }
    }
}
