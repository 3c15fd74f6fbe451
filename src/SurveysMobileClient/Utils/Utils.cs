using System.Globalization;
using System.Text.RegularExpressions;

namespace SurveysMobileClient.Utils
{
    /// <summary>
    /// Functions for the numbers given in the answers of numerical questions
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Number format of a numerical answer: "3", "2" gives "###.##"
        /// </summary>
        /// <param name="pinteger">Digits of the integer part</param>
        /// <param name="pdecimal">Digits of the decimal part</param>
        public static string formatNumerical(string pinteger, string pdecimal)
        {
            string format = new string('#', int.Parse(pinteger));
            if (int.Parse(pdecimal) > 0)
            {
                format = format + "." + new string('#', int.Parse(pdecimal));
            }
            return format;
        }

        /// <summary>
        /// Check that value is a number with 1 to pinteger integer digits and, if pdecimal > 0,
        /// 1 to pdecimal decimal digits after a comma or a point
        /// </summary>
        /// <param name="negative">"1" if the number may be negative</param>
        public static bool validateNumerical(string value, int pinteger, int pdecimal, string negative)
        {
            string pattern = "^" + (negative == "1" ? "-?" : "") + "[0-9]{1," + pinteger + "}";
            if (pdecimal > 0)
            {
                pattern = pattern + "([.,][0-9]{1," + pdecimal + "})?";
            }
            return Regex.IsMatch(value, pattern + "\\z");
        }

        /// <summary>
        /// Check if value is already one of the numbers of the list
        /// </summary>
        /// <param name="list">Numbers separated by '#'</param>
        public static bool existsNumber(string value, string list)
        {
            decimal number = decimal.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
            foreach (string item in list.Split('#'))
            {
                if (item != "" && decimal.Parse(item.Replace(',', '.'), CultureInfo.InvariantCulture) == number)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
