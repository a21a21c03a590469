/// <summary>
/// Object whose active state can be switched on or off.
/// </summary>
public interface IHideble
{
    void SetActiveObj(bool isActive);
}
