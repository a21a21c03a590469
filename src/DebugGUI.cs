/*
 * Development overlay that shows the frame rate and, when BoltNetwork.Server exists, the server
 * ping, each colored from green to red. It works only in non-release builds with the global flag
 * on, and a four-finger tap toggles it. Update samples FPS while the overlay is shown, and OnGUI
 * draws the labels plus an optional button that wipes PlayerPrefs.
 */
using Valdalia.Settings;
using UnityEngine;
using Zenject;

public class DebugGUI : MonoBehaviour
{
    private const float GreenFPS = 60;
    private const float RedFPS = 30;
    private const float GreenPing = 40;
    private const float RedPing = 200;

    private const float UpdateRate = 4.0f;

    [SerializeField] private bool isGlobalEnabled = true;

    [SerializeField] private bool isResetPrefsButtonEnabled = false;

    private BuildSettings buildSettings;

    private bool isGUIEnabled = false;
    private float currentFPS;
    private int frameCount;
    private float deltaTime;

    [Inject]
    public void Constuct(BuildSettings buildSettings)
    {
        this.buildSettings = buildSettings;
    }

    private void Update()
    {
        if (!IsDebugEnabled())
        {
            return;
        }

        // Toggles only when exactly four fingers are down and the fourth one has just landed, so
        // holding four fingers flips it once, not every frame.
        if (Input.touchCount == 4 && Input.touches[3].phase == TouchPhase.Began)
        {
            isGUIEnabled = !isGUIEnabled;
        }

        if (isGUIEnabled)
        {
            CalculateFPS();
        }
    }

    private void OnGUI()
    {
        if (!IsDebugEnabled())
        {
            return;
        }

        if (isGUIEnabled)
        {
            if (isResetPrefsButtonEnabled)
            {
                // A 100-pixel square on the right edge whose bottom sits at mid-height.
                if (GUI.Button(new Rect(Screen.width - 100, Screen.height * 0.5f - 100, 100, 100), "Reset player\n prefs"))
                {
                    PlayerPrefs.DeleteAll();
                    PlayerPrefs.Save();
                    Debug.Log("Delete all keys in player prefs");
                }
            }

            GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
            labelStyle.fontSize = 30;
            labelStyle.normal.textColor = GetFPSColor(currentFPS);

            string fpsStr = string.Format("{0} FPS", (int) currentFPS);

            // 1.05 times 10/60 equals 0.175, the FPS label's x, so the ping label starts RedPing,
            // 200 pixels, to its right.
            float posX = 1.05f * Screen.width * (10.0f / 60);
            GUI.Label(new Rect(0.175f * Screen.width, 20, 150, 50), fpsStr, labelStyle);

            if (BoltNetwork.Server != null)
			{
                posX += RedPing;
                float ping = BoltNetwork.Server.PingNetwork * 1000;
				string pingStr = string.Format("Server ping {0}", (int)ping);
                labelStyle.normal.textColor = GetPingColor(ping);
				GUI.Label(new Rect(posX, 20, 400, 50), pingStr, labelStyle);
			}
		}
    }

    private Color GetFPSColor(float currentfps)
    {
        // Maps 60 FPS to green and 30 to red: 45 FPS gives 1 - 15/30 = 0.5, and Color.Lerp clamps
        // values outside 0 to 1.
        float lerpValue = 1 - ((GreenFPS - currentfps) / RedFPS);

        return Color.Lerp(Color.red, Color.green, lerpValue);
    }

    private Color GetPingColor(float ping)
    {
        // A ping of 40 or less is green and 200 or more is red: 120 gives (200 - 120) / 160 = 0.5.
        float lerpValue = (RedPing - ping) / (RedPing - GreenPing);
        lerpValue = Mathf.Clamp01(lerpValue);

        return Color.Lerp(Color.red, Color.green, lerpValue);
    }

    private void CalculateFPS()
    {
        frameCount++;
        deltaTime += Time.deltaTime;

        // Averages over windows of 0.25 seconds and carries the overshoot forward: 16 frames in
        // 0.26 seconds give about 61.5 FPS and leave 0.01.
        if (deltaTime > 1.0f / UpdateRate)
        {
            currentFPS = frameCount / deltaTime;
            frameCount = 0;
            deltaTime -= 1.0f / UpdateRate;
        }
    }

    private bool IsDebugEnabled()
    {
        return buildSettings != null && !buildSettings.IsRelease && isGlobalEnabled;
    }
}
