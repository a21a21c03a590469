// Stand-in for Coffee UIEffect (Coffee.UIExtensions): the shared effect-parameter texture, which nothing here draws.
namespace Coffee.UIExtensions
{
    public class ParameterTexture
    {
    }
}
