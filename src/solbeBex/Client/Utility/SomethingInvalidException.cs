namespace solbeBex.Client.Utility
{
	using System;

	/// <summary>
	/// Исключение, которое должно выдаваться при неверном использовании чего-нибудь. 
	/// Например, функции сохранения записи, если запись невалидна.
	/// Или когда какие-то данные не подходят...
	/// </summary>
	public class SomethingInvalidException : Exception
	{
		/// <summary>
		/// Stays 0 unless the int constructor is used.
		/// </summary>
		private readonly int _customData;

		/// <summary>
		/// The message is empty; the details come only from the inner exception.
		/// </summary>
		public SomethingInvalidException(Exception innerException)
			: base(string.Empty, innerException)
		{
		}

		public SomethingInvalidException()
		{
		}

		public SomethingInvalidException(int customData)
		{
			_customData = customData;
		}

		public int CustomData
		{
			get
			{
				return _customData;
			}
		}
	}
}
