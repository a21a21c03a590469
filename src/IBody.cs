using UnityEngine;

/// <summary>
/// A round body; Size is the diameter.
/// </summary>
public interface IBody
{
    float Radius { get; }

    float Size { get; }

    float Area { get; }

    Vector2 Position { get; }

    GameObject GameObject { get; }

    void SetSize(float size);

    void SetSizeArea(float area);

    /// <summary>
    /// Adds to the area, not to the diameter.
    /// </summary>
    void ChangeSizeArea(float deltaArea);

    void SetPosition(Vector2 position);
}
