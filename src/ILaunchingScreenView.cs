/// <summary>
/// Launching screen view that adds nothing to IScreenView.
/// </summary>
public interface ILaunchingScreenView : IScreenView
{
}
