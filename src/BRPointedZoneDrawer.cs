/*
 * Draws a circle outline with the attached LineRenderer by sampling a point every pointFrequency
 * radians, then moves the object to the circle's centre. SetupLineRenderer sizes the renderer's
 * point buffer, and runs from whichever of Start or the first DrawCircle call comes first; the
 * isSetUp flag keeps it from running twice. TurnOffCircle only hides the renderer, and the old
 * positions stay until the next draw.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BRPointedZoneDrawer : MonoBehaviour {
    private            LineRenderer LineRenderer {
        get {
            if(lineRenderer == null) {
                lineRenderer = GetComponent<LineRenderer>();
            }
            return lineRenderer;
        }
    }
    private            Transform     CachedTransform {
        get {
            if(cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    [Header("Circle parametrs")]
    [SerializeField]
    private float  pointFrequency = 0.1f;

    private   LineRenderer lineRenderer;
    private   Transform    cachedTransform;
    private   bool         isSetUp;
    
    private void Start () {
        if(!isSetUp) {
            SetupLineRenderer();
        }
    }
    
    public void DrawCircle(Vector2 center, float radius) {
        if(!isSetUp) {
            SetupLineRenderer();
        }
        LineRenderer.enabled = true;
        DrawCircle(radius);
        CachedTransform.position = center;
    }
    
    public void TurnOffCircle() {
        LineRenderer.enabled = false;
    }
    
    private void SetupLineRenderer() {
        var pointsNumber = 0;
        // Counts samples by stepping t the way DrawCircle does, and adds one slot for the closing
        // point; e.g. pointFrequency 0.1 gives 63 steps (t from 0 to 6.2), so 64 positions.
        for (float t = 0; t < 2 * Mathf.PI; t += pointFrequency) {
            pointsNumber++;
        }
        LineRenderer.positionCount = pointsNumber + 1;
        LineRenderer.enabled = false;
        isSetUp = true;
    }
    
    private void DrawCircle(float radius) {
        var circlePoint = Vector3.one;
        var pointIndex = 0;
        var a = 2 * Mathf.PI;
        // Points are offsets from zero, and z stays at 1 from Vector3.one; the circle lands on the
        // centre only through the transform position set after this call.
        for (float t = 0; t <= a; t += pointFrequency) {
            var x = radius * Mathf.Cos(t);
            var y = radius * Mathf.Sin(t);
            circlePoint.x = x;
            circlePoint.y = y;
            LineRenderer.SetPosition(pointIndex, circlePoint);
            pointIndex++;
        }
        // Adds a final point at exactly 2π so that the outline closes onto the first point,
        // whatever float error builds up while stepping.
        circlePoint.x = radius * Mathf.Cos(a);
        circlePoint.y = radius * Mathf.Sin(a);
        LineRenderer.SetPosition(pointIndex, circlePoint);
    }
}
