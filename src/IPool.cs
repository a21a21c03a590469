/// <summary>
/// Pool that can be preloaded, reports whether it is, and can be cleaned.
/// </summary>
public interface IPool
{
    bool IsPreLoaded { get; }

    void PreLoad();

    void Clean();
}
