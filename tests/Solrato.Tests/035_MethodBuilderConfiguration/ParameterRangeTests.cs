/*
 * Checks that a range string, made of a type keyword and two bounds separated by single spaces,
 * parses into a type and a closed interval. It also checks that malformed text is refused.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Xunit;

namespace Solrato.Tests.MethodBuilderConfiguration
{
    public class ParameterRangeTests
    {
        [Theory]
        [InlineData("INT 10 500", ParameterType.Int, "[10, 500]")]
        [InlineData("REAL 0.5 2.5e2", ParameterType.Real, "[0.5, 250]")]
        public void ParsesTypeAndBounds(string input, ParameterType type, string text)
        {
            var range = new ParameterRange(input);

            Assert.Equal(type, range.ParameterType);
            Assert.Equal(text, range.ToString());
        }

        /// <summary>
        /// Refused: an unknown type, a fraction for INT, a comma decimal, and a doubled space.
        /// </summary>
        [Theory]
        [InlineData("POS 1 2")]
        [InlineData("INT 1.5 2")]
        [InlineData("REAL 1,5 2")]
        [InlineData("INT  1 2")]
        public void RejectsMalformedInput(string input)
        {
            Assert.Throws<ArgumentException>(() => new ParameterRange(input));
        }
    }
}
