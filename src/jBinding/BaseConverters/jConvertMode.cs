namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	/// <summary>
	/// InvertBoolean is pinned to 6, so value 5 is unused and the following members are 7 and
	/// 8.
	/// </summary>
	public enum jConvertMode: short
	{
		AsIs,
		Currency,
		BinaryToImage,
		ToShortDate,
		SecondsToTimeSpanString,
		InvertBoolean = 6,
		ToShortDateAndTime,
		ToFirstNSymbols
	}
}
