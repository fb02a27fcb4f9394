/*
 * Parses text into an int clamped to the inclusive range from min to max; for example "15" with 1
 * and 10 gives 10.
 */
namespace Monitor.Shared.Extensions
{
    public static class ConversionExtensions
    {
        public static int AsIntInInterval(this string s,int min,int max)
        {
            if (int.TryParse(s,out var result))
            {
                if (result<min)
                {
                    return min;
                }
                else if (result>max)
                {
                    return max;
                }
                return result;
            }
            // Text that fails to parse, including null, gives min.
            return min;
        }
    }
}
