namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
    /// <summary>
    /// Преобразование к строке из даты и времени, без секунд
    /// </summary>
    public class jFormatDateTimeConverter : jDateTimeToDateConverter
    {
        public jFormatDateTimeConverter()
        {
            // 24-hour time with no seconds, for example 05.03.2024 14:07.
            Format = "dd.MM.yyyy HH:mm";
        }
    }
}
