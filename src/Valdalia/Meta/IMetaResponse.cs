/*
 * Response contract exposing whether the request succeeded.
 */
namespace Valdalia.Meta
{
    public interface IMetaResponse
    {
        bool IsSuccess { get; }
        
    }
}
