/*
 * Axis-aligned box that grows to enclose circular bodies, each taken as position plus radius. The
 * first Encapsulate on a new or cleared bounds copies that body's box outright, and later calls
 * only widen the edges.
 */
using UnityEngine;

public struct BodyBounds
{
    private float maxX;
    private float minX;
    private float maxY;
    private float minY;

    /// <summary>
    /// Stays false until a body is added; without it, the zeroed edges would pull the box out to
    /// include the origin.
    /// </summary>
    private bool isEncapsulated;

    public float Height
    {
        get
        {
            return Mathf.Abs(maxY - minY);
        }
    }

    public float Width
    {
        get
        {
            return Mathf.Abs(maxX - minX);
        }
    }

    public Vector2 Center
    {
        get
        {
            // Takes the midpoint of each axis: bodies at (0, 0) and (4, 0), both with radius 1,
            // give x from -1 to 5, a width of 6 and a center x of 2.
            return new Vector2(maxX - Width * 0.5f, maxY - Height * 0.5f);
        }
    }

    public BodyBounds(IBody body)
    {
        this = default(BodyBounds);
        Setup(body);
    }

    public void Encapsulate(IBody body)
    {
        if (!isEncapsulated)
        {
            Setup(body);
            return;
        }

        Vector2 position = body.Position;
        float radius = body.Radius;

        float newMaxX = position.x + radius;
        float newMinX = position.x - radius;
        float newMaxY = position.y + radius;
        float newMinY = position.y - radius;

        maxX = maxX > newMaxX ? maxX : newMaxX;
        minX = minX < newMinX ? minX : newMinX;
        maxY = maxY > newMaxY ? maxY : newMaxY;
        minY = minY < newMinY ? minY : newMinY;

        isEncapsulated = true;
    }

    public void Clear()
    {
        maxX = 0;
        minX = 0;
        maxY = 0;
        minY = 0;
        isEncapsulated = false;
    }

    private void Setup(IBody body)
    {
        isEncapsulated = true;

        var position = body.Position;
        var radius = body.Radius;

        maxX = position.x + radius;
        minX = position.x - radius;
        maxY = position.y + radius;
        minY = position.y - radius;
    }
}
