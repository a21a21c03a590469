/// <summary>
/// Renderer whose layer order is set from a body size value.
/// </summary>
public interface IBodyRenderer
{
    void SetLayerOrder(float size);
}
