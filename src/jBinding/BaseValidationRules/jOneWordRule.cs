/*
 * Regex rule that matches only a whole string of one or more word characters, so text with a
 * space, or an empty string, fails.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    /// <summary>
    /// Поиск одно слова
    /// </summary>
    public class jOneWordRule : jRegexMatchRule
    {
        public jOneWordRule()
        {
            AboutFormatText = "одно слово из букв";
            Pattern = @"\A\w+\z";
        }
    }
}
