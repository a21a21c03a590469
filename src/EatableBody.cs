/// <summary>
/// A Body that can be eaten, whose mass value is its area.
/// </summary>
public abstract class EatableBody : Body, IEatableObject {
    public abstract void BeEaten();
    public float MassValue {
        get { return Area; }
    }
}
