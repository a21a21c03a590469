/*
 * Creates pushup notification views. Each overload instantiates the prefab from PushupSettings
 * under the canvas's pushup container and looks up its IPushupView component. When one is found,
 * it initializes the view with text plus an optional colour or sprite. The view is returned
 * without being shown; PushupManager calls Show and tracks it.
 */
using Valdalia.Settings;
using UnityEngine;

namespace Valdalia.UI
{
    public class PushupBuilder : IPushupBuilder
    {
        private const string Tag = "PushupBuilder";

        private readonly MainCanvas mainCanvas;
        private readonly PushupSettings pushupSettings;

        public PushupBuilder(PushupSettings pushupSettings, MainCanvas mainCanvas)
        {
            this.pushupSettings = pushupSettings;
            this.mainCanvas = mainCanvas;
        }

        public IPushupView CreatePushup(string text, Color color)
        {
            IPushupView pushupView = InstantiatePushupView();

            if (!pushupView.IsNull())
            {
                pushupView.Initialize(text, color);
            }

            return pushupView;
        }

        public IPushupView CreatePushup(string text)
        {
            IPushupView pushupView = InstantiatePushupView();

            if (!pushupView.IsNull())
            {
                pushupView.Initialize(text);
            }

            return pushupView;
        }

        public IPushupView CreatePushup(string text, Sprite sprite)
        {
            IPushupView pushupView = InstantiatePushupView();

            if (!pushupView.IsNull())
            {
                pushupView.Initialize(text, sprite);
            }

            return pushupView;
        }

        private IPushupView InstantiatePushupView()
        {
            IPushupView pushupView = Object.Instantiate(pushupSettings.PushupPrefab, GetPopupHintContainer()).GetComponent<IPushupView>();

            // When the check reports no view, the error is logged and the result is still
            // returned; the CreatePushup overloads skip Initialize in that case.
            if (pushupView.IsNull())
            {
                GameLogger.Error("PushupBuilder: InstantiatePushup: NullReferenceException");
            }

            return pushupView;
        }

        private Transform GetPopupHintContainer()
        {
            return mainCanvas.PushupContainerTransform;
        }
    }
}
