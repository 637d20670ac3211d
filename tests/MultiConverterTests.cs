/*
 * Checks two multi-value converters by calling their Convert directly with an object array.
 * jBooleansMultiConverter combines values with And or Or, and it gives DefaultValue for an empty
 * array. MaxMultiConverter returns the largest number, or null.
 */
using solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter;
using Xunit;

namespace solbeBex.Client.Presentation.Tests
{
    public class MultiConverterTests
    {
        [Theory]
        [InlineData(BooleanOperatorType.And, new object[] { true, true }, true)]
        [InlineData(BooleanOperatorType.And, new object[] { true, false }, false)]
        [InlineData(BooleanOperatorType.And, new object[] { true, "x" }, false)]
        [InlineData(BooleanOperatorType.Or, new object[] { false, true }, true)]
        [InlineData(BooleanOperatorType.Or, new object[] { false, null }, false)]
        public void BooleansMultiConverter(BooleanOperatorType operatorType, object[] values, bool expected)
        {
            var converter = new jBooleansMultiConverter { OperatorType = operatorType };

            Assert.Equal(expected, converter.Convert(values));
        }

        [Theory]
        [InlineData(BooleanOperatorType.And, true)]
        [InlineData(BooleanOperatorType.Or, true)]
        [InlineData(BooleanOperatorType.Or, false)]
        public void BooleansMultiConverterGivesDefaultValueForNoInput(BooleanOperatorType operatorType, bool defaultValue)
        {
            var converter = new jBooleansMultiConverter { OperatorType = operatorType, DefaultValue = defaultValue };

            // Both defaults are tried for Or, so the result for an empty array must come from
            // DefaultValue and not from the operator.
            Assert.Equal(defaultValue, converter.Convert(new object[0]));
        }

        [Fact]
        public void MaxMultiConverter()
        {
            var converter = new MaxMultiConverter();

            Assert.Equal(7, converter.Convert(new object[] { 3, 7, 2 }));
            // One non-numeric entry, here the string "7", makes the whole result null rather than
            // being skipped. An empty array also gives null.
            Assert.Null(converter.Convert(new object[] { 3, "7" }));
            Assert.Null(converter.Convert(new object[0]));
        }
    }
}
