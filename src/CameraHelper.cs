/*
 * Converts between world units and screen pixels for the main orthographic camera, using half the
 * screen height over orthographicSize. Both ratios are computed on first use and cached, with -1
 * marking them unset, so later camera or screen changes are not picked up.
 */
using UnityEngine;

public static class CameraHelper
{        
    private static float CameraUnitsToPixelsRatio {
        get {
            if(cameraUnitsToPixelsRatio == -1) {
                // For example, a screen height of 1080 and an orthographicSize of 5 give 108
                // pixels per unit.
                cameraUnitsToPixelsRatio = Screen.height * 0.5f / Camera.main.orthographicSize;
            }
            return cameraUnitsToPixelsRatio;
        }
    }
    private static float CameraPixelsToUnitsRatio {
        get {
            if(cameraPixelsToUnitsRatio == -1) {
                cameraPixelsToUnitsRatio = Camera.main.orthographicSize / (Screen.height * 0.5f);
            }
            return cameraPixelsToUnitsRatio;
        }
    }

    private static float cameraUnitsToPixelsRatio = -1;
    private static float cameraPixelsToUnitsRatio = -1;
    
    public static float ConvertUnitsToPixels(float units) {
        return CameraUnitsToPixelsRatio * units;
    }

    public static float ConvertPixelsToUnits(float pixels) {
        return CameraPixelsToUnitsRatio * pixels;
    }
}
