/*
 * Checks each validation rule through its Validate method, which signals failure by throwing
 * jValidationException rather than by returning a result. Passes turns that exception into false,
 * so each case reduces to a pass/fail flag. Any other exception still reaches the test. The rules
 * cover empty strings, null, regex matching, one-word text, unsigned numbers, file existence, a
 * rule that delegates to an event handler, and a rule that inverts another rule.
 */
using System;
using System.IO;
using solbeBex.Client.Presentation.jBinding;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;
using Xunit;

namespace solbeBex.Client.Presentation.Tests
{
    public class ValidationRuleTests
    {
        /// <summary>
        /// Only jValidationException counts as a failure; a NotImplementedException or
        /// InvalidOperationException thrown by a rule propagates out of Passes.
        /// </summary>
        private static bool Passes(jValidationRule rule, object value)
        {
            try
            {
                rule.Validate(value, null);
                return true;
            }
            catch (jValidationException)
            {
                return false;
            }
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData(" ", true)]
        [InlineData("текст", true)]
        public void NotEmptyStringRule(string value, bool valid)
        {
            Assert.Equal(valid, Passes(new jNotEmptyStringRule(), value));
        }

        [Fact]
        public void FailedRuleThrowsItsTextAndResultType()
        {
            // InvalidResultType chooses the Type carried by the thrown exception, here Warning.
            // The value 0 is not null, so it passes.
            var rule = new jNotNullRule { InvalidResultType = jValidationResultType.Warning };

            Assert.True(Passes(rule, 0));
            var error = Assert.Throws<jValidationException>(() => rule.Validate(null, null));
            Assert.Equal(jValidationResultType.Warning, error.Type);
            Assert.Equal("Необходимо указать значение", error.Message);
        }

        [Theory]
        [InlineData(@"^\d+$", "123", true)]
        [InlineData(@"^\d+$", "12a", false)]
        [InlineData("^abc$", "ABC", true)]
        [InlineData(@"^\d+$", null, true)]
        public void RegexMatchRule(string pattern, string value, bool valid)
        {
            Assert.Equal(valid, Passes(new jRegexMatchRule { Pattern = pattern }, value));
        }

        [Theory]
        [InlineData("слово", true)]
        [InlineData("два слова", false)]
        [InlineData("", false)]
        public void OneWordRule(string value, bool valid)
        {
            var rule = new jOneWordRule();

            Assert.Equal(valid, Passes(rule, value));
            Assert.Equal("Неверный формат значения:одно слово из букв", rule.ErrorText);
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("4294967295", true)]
        [InlineData("0", false)]
        [InlineData("-1", false)]
        [InlineData("4294967296", false)]
        [InlineData("abc", false)]
        [InlineData(null, false)]
        public void IsUnsignedIntegerRule(string value, bool valid)
        {
            Assert.Equal(valid, Passes(new jIsUnsignedIntegerRule(), value));
        }

        [Theory]
        [InlineData(false, "2", true)]
        [InlineData(false, "0", false)]
        [InlineData(false, "-1", false)]
        [InlineData(false, "abc", false)]
        [InlineData(false, null, true)]
        [InlineData(true, "0", true)]
        [InlineData(true, "-1", false)]
        public void IsUnsignedDecimal(bool canBeZero, string value, bool valid)
        {
            var rule = new jIsUnsignedDecimal { CanBeZero = canBeZero };

            Assert.Equal(valid, Passes(rule, value));
            Assert.Equal(canBeZero ? "Значение должно быть неотрицательным" : "Значение должно быть положительным", rule.ErrorText);
        }

        [Fact]
        public void FileExistsRule()
        {
            var path = Path.GetTempFileName();
            try
            {
                var rule = new jFileExistsRule();
                Assert.True(Passes(rule, path));
                // Deleting the file between the two checks shows that the rule looks at the disk
                // on each call. A non-string value such as 5 fails.
                File.Delete(path);
                Assert.False(Passes(rule, path));
                Assert.False(Passes(rule, 5));
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this cleanup is harmless after
                // the earlier delete and still removes the file if an assertion fails first.
                File.Delete(path);
            }
        }

        [Fact]
        public void DelegateValidationRule()
        {
            var rule = new jDelegateValidationRule();
            // With no ValidateBy handler attached, the rule throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => rule.Validate("x", null));

            var context = new object();
            object seenContext = null;
            // The handler receives the value as Parameter1 and Validate's second argument as
            // Parameter2, and it rejects a value by throwing jValidationException itself.
            rule.ValidateBy += (sender, args) =>
                                   {
                                       seenContext = args.Parameter2;
                                       if ((string)args.Parameter1 != "ok")
                                           throw new jValidationException("плохо");
                                   };
            rule.Validate("ok", context);
            Assert.Same(context, seenContext);
            Assert.False(Passes(rule, "нет"));
        }

        [Fact]
        public void InvertedValidationRule()
        {
            var rule = new jInvertedValidationRule();
            // Validate throws InvalidOperationException while InvertedRule is unset.
            Assert.Throws<InvalidOperationException>(() => rule.Validate(null, null));

            rule.InvertedRule = new jNotNullRule();
            // The inverted rule passes where jNotNullRule fails and fails where it passes. Its
            // message, checked below, includes the rejected value x.
            Assert.True(Passes(rule, null));
            Assert.False(Passes(rule, "x"));
            Assert.Equal("Error: Нельзя указать значение x.", Assert.Throws<jValidationException>(() => rule.Validate("x", null)).Message);
        }
    }
}
