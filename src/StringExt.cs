/*
 * Truncate cuts strings to at most maxLength characters; null or empty input returns unchanged.
 */
namespace Valrito.ToachMove
{
    public static class StringExt
    {
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
    }
}
