/*
 * Draws an arc outline with Debug.DrawLine as a debug aid. It places 37 points on the circle from
 * startAngle to endAngle, joins them with 36 segments, and draws two radii from the centre to the
 * ends.
 */
using UnityEngine;

public static class DebugNpcVizualization
{
    public static void DrawArc(Vector2 position, float radius, float startAngle, float endAngle, Color color)
    {
        var segments = 36;
        var segmentsCount = segments + 1;
        var points = new Vector2[segmentsCount];
        var angle = endAngle - startAngle;
        // A negative span wraps around; e.g. a start of 300 and an end of 30 give a span of 90
        // degrees.
        if(angle < 0.0f)
        {
            angle += 360.0f;
        }

        for (var i = 0; i < segmentsCount; i++)
        {
            // Sine for x and cosine for y measure angles clockwise from straight up, so 0 degrees
            // points up and 90 degrees points right.
            var k = Mathf.Deg2Rad * (startAngle + i * angle / segments);
            var newY = Mathf.Cos(k) * radius;
            var newX = Mathf.Sin(k) * radius;
            points[i] = new Vector2(newX, newY);
        }

        for(var i = 0; i < points.Length - 1; i++)
        {
            var p1 = points[i] + position;
            var p2 = points[i + 1] + position;
            Debug.DrawLine(p1, p2, color);
        }

        Debug.DrawLine(position, position + points[0].normalized * radius, color, 0, false);
        Debug.DrawLine(position, position + points[points.Length - 1].normalized * radius, color, 0, false);
    }
}
