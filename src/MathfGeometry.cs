/*
 * Circle helpers: area from radius and back, and evenly spaced points on a circle with a random
 * starting angle.
 */
using UnityEngine;

public static class MathfGeometry
{
    public static float CircleAreaFromRadius(float radius)
    {
        return radius * radius * Mathf.PI;
    }

    public static float CircleRadiusFromArea(float area)
    {
        return Mathf.Sqrt(area / Mathf.PI);
    }

    public static Vector2[] GetRandomEqualsVectorsOnCircle(float radius, int numberOfVectors, float maxCircleAngle = 360f)
    {
        var generatedVectors = new Vector2[numberOfVectors];
        // Example: 4 vectors over 360 degrees step by 90, so a start of 30 gives angles 30, 120,
        // 210 and 300; a count of 0 returns an empty array without looping.
        var angleStep = maxCircleAngle / numberOfVectors;
        float currentAngle = Random.Range(0, maxCircleAngle);

        Vector2 newVector = Vector2.zero;

        for (int i = 0; i < numberOfVectors; i++)
        {
            float angle = currentAngle * Mathf.Deg2Rad;
            float a = Mathf.Cos(angle);
            float b = Mathf.Sin(angle);

            newVector.x = a * radius;
            newVector.y = b * radius;

            generatedVectors[i] = newVector;

            currentAngle += angleStep;
        }

        return generatedVectors;
    }
}
