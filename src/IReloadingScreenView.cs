/// <summary>
/// Reloading screen view, used wherever a loading screen view is expected.
/// </summary>
public interface IReloadingScreenView : ILoadingScreenView
{
}
