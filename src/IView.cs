/// <summary>
/// View that can be shown and hidden.
/// </summary>
public interface IView
{
    void Show();

    void Hide();
}
