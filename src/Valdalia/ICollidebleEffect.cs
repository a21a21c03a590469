namespace Valdalia
{
    /// <summary>
    /// An effect that acts on the bodies its owner's bodies touch, from contact start to contact end.
    /// </summary>
    public interface ICollidebleEffect
    {
        void InCollisionAction(IPlayerBody body);

        void OutCollisionAction(IPlayerBody body);
    }
}
