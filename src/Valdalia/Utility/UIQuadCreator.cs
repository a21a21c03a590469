/*
 * Places a Unity quad primitive, as a child of this component's object, over a UI element's screen
 * position so a material can be shown there. Create starts a coroutine that waits one frame,
 * builds the quad and then runs the optional callback. Until the quad is built, uiQuadRenderer is
 * null, so the renderer methods belong after that callback. Dispose destroys the quad and drops
 * the renderer reference.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Valdalia.Utility
{
    public class UIQuadCreator : MonoBehaviour
    {
        private IEnumerator quadCreatinonRoutine;
        private MeshRenderer uiQuadRenderer;

        public bool IsUIQuadRendererSetted => uiQuadRenderer != null;
        public bool IsUIQuadSetted => UIQuad != null;
        public GameObject UIQuad { get; private set; }

        public void Create(RectTransform rectTransform, Material material, string quadName, Action callback = null)
        {
            // Each call starts a new coroutine; the field keeps only the latest one.
            quadCreatinonRoutine = CreateUiQuadRoutine(rectTransform, material, quadName, callback);
            StartCoroutine(quadCreatinonRoutine);
        }

        public void SetActive(bool isActive)
        {
            UIQuad.IfNotNull()?.SetActive(isActive);
        }

        public void SetMaterialPropertyFloatValue(string propertyName, float value)
        {
            // Reading renderer.material gives this renderer its own material instance, so the
            // change leaves the shared material asset untouched.
            uiQuadRenderer.material.SetFloat(propertyName, value);
        }

        public void SetUIQuadMaterial(Material material)
        {
            if (material != null)
            {
                uiQuadRenderer.material = material;
                uiQuadRenderer.enabled = true;
            }
            else
            {
                uiQuadRenderer.enabled = false;
            }
        }

        public void Dispose()
        {
            if(UIQuad != null)
            {
                Destroy(UIQuad);
                uiQuadRenderer = null;
            }
        }

        private void CreateUIQuad(RectTransform rectTransform, Material material, string quadName, Action callback)
        {
            UIQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            UIQuad.transform.parent = transform;
            UIQuad.name = quadName;

            uiQuadRenderer = UIQuad.GetComponent<MeshRenderer>();
            if (material != null)
            {
                uiQuadRenderer.material = material;
            }

            var uiRect = rectTransform.rect;
            var uiPosition = rectTransform.position;

            // The element's position is treated as a screen point, and -1 is passed as the
            // distance from the camera; z is then forced to 0 so the quad sits on the world plane
            // z = 0.
            var worldPos = Camera.main.ScreenToWorldPoint(new Vector3(uiPosition.x, uiPosition.y, -1));
            worldPos.z = 0;

            var width = CameraHelper.ConvertPixelsToUnits(uiRect.width);
            var height = CameraHelper.ConvertPixelsToUnits(uiRect.height);
            // The smaller side is used for all three axes so the square quad fits inside the
            // element; for example, 3 by 2 units gives a scale of 2.
            var minScale = width > height ? height : width;

            var scale = new Vector3(minScale, minScale, minScale);

            UIQuad.transform.localScale = scale;
            UIQuad.transform.position = worldPos;

            callback?.Invoke();
        }

        private IEnumerator CreateUiQuadRoutine(RectTransform rectTransform, Material material, string quadName, Action callback)
        {
            // Yields once so the quad is built on the next frame rather than during the Create
            // call.
            yield return null;
            CreateUIQuad(rectTransform, material, quadName, callback);
        }
    }
}
