namespace Valdalia
{
    /// <summary>
    /// Food is found through IEatableObject, so this adds nothing of its own.
    /// </summary>
    public interface IFeed : IEatableObject
    {
    }
}
