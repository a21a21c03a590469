/// <summary>
/// Game-over screen view that adds nothing to IScreenView.
/// </summary>
public interface IGameOverScreenView : IScreenView
{
}
