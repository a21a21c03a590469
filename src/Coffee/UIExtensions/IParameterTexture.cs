/*
 * Lets an object hold a slot index into the ParameterTexture it exposes as ptex.
 */
namespace Coffee.UIExtensions
{
    public interface IParameterTexture
    {
        int parameterIndex { get; set; }

        ParameterTexture ptex { get; }
    }
}
