/*
 * Checks the rules of the number helpers. validateNumerical takes only whole strings with 1 to
 * pinteger integer digits, a minus sign only when negative is 1, and a decimal part after a comma
 * or point only when pdecimal is above 0. existsNumber compares values rather than text, so 5
 * matches 5,0 and 7,5 matches 7.50.
 */
using Xunit;

namespace SurveysMobileClient.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ValidateNumericalTakesOnlyNumbersOfTheGivenDigits()
        {
            Assert.True(Utils.Utils.validateNumerical("123", 3, 0, "0"));
            Assert.True(Utils.Utils.validateNumerical("1,5", 3, 2, "0"));
            Assert.True(Utils.Utils.validateNumerical("1.55", 3, 2, "0"));
            Assert.True(Utils.Utils.validateNumerical("-12", 3, 0, "1"));
            Assert.False(Utils.Utils.validateNumerical("1234", 3, 2, "0"));
            Assert.False(Utils.Utils.validateNumerical("1,555", 3, 2, "0"));
            Assert.False(Utils.Utils.validateNumerical("1,5", 3, 0, "0"));
            Assert.False(Utils.Utils.validateNumerical("1,", 3, 2, "0"));
            Assert.False(Utils.Utils.validateNumerical(",5", 3, 2, "0"));
            Assert.False(Utils.Utils.validateNumerical("1,5,5", 3, 2, "0"));
            Assert.False(Utils.Utils.validateNumerical("-12", 3, 0, "0"));
            Assert.False(Utils.Utils.validateNumerical("1 2", 3, 0, "0"));
            Assert.False(Utils.Utils.validateNumerical("12a", 3, 0, "0"));
            // The pattern ends in \z, so a trailing newline fails, where $ would have let it
            // through.
            Assert.False(Utils.Utils.validateNumerical("12\n", 3, 0, "0"));
            Assert.False(Utils.Utils.validateNumerical("", 3, 0, "0"));
        }

        [Fact]
        public void ExistsNumberComparesTheNumbersOfTheList()
        {
            Assert.True(Utils.Utils.existsNumber("5", "12#5,0"));
            Assert.True(Utils.Utils.existsNumber("7,5", "7.50"));
            Assert.False(Utils.Utils.existsNumber("5", "12#55"));
            // An empty list splits into one empty item, which is skipped, so the result is false.
            Assert.False(Utils.Utils.existsNumber("0", ""));
        }
    }
}
