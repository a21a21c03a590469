/// <summary>
/// Object that can be eaten and carries a mass value.
/// </summary>
public interface IEatableObject
{
    float MassValue { get; }

    void BeEaten();
}
