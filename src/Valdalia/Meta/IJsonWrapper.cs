/*
 * Setup contract; being contravariant, a wrapper for a base type serves derived types too.
 */
using Valdalia.Localization;
using Newtonsoft.Json;

namespace Valdalia.Meta
{
    public interface IJsonWrapper<in T>
    {
        void Setup(T value);
    }
}
