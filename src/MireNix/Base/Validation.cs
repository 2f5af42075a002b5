/*
 * Static string checks reporting whether text parses as a decimal, an int, or a long of at most
 * 9999999999, each using TryParse with the current culture.
 */
namespace MireNix.Base
{
    public class Validation
    {
        public static bool IsDecimal(string input)
        {
            decimal temp;
            return decimal.TryParse(input, out temp);

        }

        public static bool IsInteger(string input)
        {
            int temp;
            return int.TryParse(input, out temp);

        }

        public static bool IsLongWith10Digits(string input)
        {
            long temp;
            bool ret=long.TryParse(input, out temp);
            // A failed parse leaves temp at 0, so only parsed values reach this test; e.g.
            // "10000000000" parses but exceeds the limit and returns false. Only the upper bound
            // is checked.
            if (temp > 9999999999)
                return false;
            return ret;

        }
    }
}
