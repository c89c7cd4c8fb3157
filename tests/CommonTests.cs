/*
 * Checks how EnginearingNotation picks prefixes and parses text, and how ScopeDataType.Round fits
 * values to each type.
 */
using BrabeLia.Scope.Common;
using Xunit;

namespace BrabeLia.Scope.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// For 999.9996 the exponent gives no prefix, but rounding to three digits reaches 1000, so
        /// the mantissa moves up to k as 1.000k; 4.7e15 would need a prefix past T, so T is kept
        /// with a mantissa of 4700.
        /// </summary>
        [Theory]
        [InlineData(1500, 2, "1.50k")]
        [InlineData(-0.0047, 1, "-4.7m")]
        [InlineData(0, 3, "0.000")]
        [InlineData(999.9996, 3, "1.000k")]
        [InlineData(4.7e15, 1, "4700.0T")]
        [InlineData(1e-14, 2, "0.01p")]
        public void ToStringPicksThePrefix(double value, int digits, string expected)
        {
            Assert.Equal(expected, EnginearingNotation.ToString(value, digits));
        }

        [Theory]
        [InlineData("1.50k", 1500)]
        [InlineData("42", 42)]
        [InlineData("1.5e3", 1500)]
        public void TryParseReadsPrefixedAndPlainText(string s, double expected)
        {
            Assert.True(EnginearingNotation.TryParse(s, out double value));
            Assert.Equal(expected, value, 9);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("k")]
        [InlineData("abc")]
        public void TryParseRejectsUnreadableText(string s)
        {
            // For "k", stripping the prefix leaves an empty number, which Double.TryParse rejects.
            Assert.False(EnginearingNotation.TryParse(s, out _));
        }

        [Theory]
        [InlineData(ScopeDataType.Int16, 2.5, 3)]
        [InlineData(ScopeDataType.Int16, -2.5, -3)]
        [InlineData(ScopeDataType.SByte, 300, 127)]
        [InlineData(ScopeDataType.Byte, -1, 0)]
        [InlineData(ScopeDataType.Single, 0.1, (double)0.1f)]
        public void RoundFitsTheType(ScopeDataType type, double value, double expected)
        {
            // Single only narrows to float, so 0.1 comes back as 0.1f widened to double.
            Assert.Equal(expected, type.Round(value));
        }
    }
}
