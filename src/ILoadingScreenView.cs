/// <summary>
/// Loading screen view that IReloadingScreenView builds on, adding no members.
/// </summary>
public interface ILoadingScreenView : IScreenView
{
}
