// Replaces Zenject's ModestTree helpers: the IsEmpty check the game applies to a string.
namespace ModestTree
{
    public static class StringExtensions
    {
        public static bool IsEmpty(this string value) => value.Length == 0;
    }
}
