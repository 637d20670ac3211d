/*
 * Reflection helpers that read, write and test public properties by name, where a dotted path such
 * as "Customer.Address.City" walks one property per segment. They also convert values for binding
 * and supply formatting and collection helpers. GetProperty, SetProperty and HasProperty split off
 * the first segment, resolve it with the private simple lookups and recurse on the rest.
 * CastOrConvert tries its rules in a fixed order, from direct matches through type converters,
 * enums and nullables to IConvertible.
 */
namespace solbeBex.Utility.Extensions
{
	using System.Windows;
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.IO;
	using solbeBex.Client.Utility;
	using solbeBex.Client.Presentation.Common;


	public static class TypeExpanderExtension
	{
		private static bool SimpleHasProperty(this object obj, string property)
		{  //Приватный метод для проверки свойства у объекта.

			// Looks up a public property by its exact name on the runtime type of obj, so obj must
			// not be null here.
			PropertyInfo pi = obj.GetType().GetProperty(property);
			return pi != null;
		}

		/// <summary>
		/// A null object gives false and an empty path gives true. A null intermediate value ends
		/// in false rather than throwing, because the recursive call receives null.
		/// </summary>
		public static bool HasProperty(this object obj, string property)
		{
			if (obj == null)
				return false;

			if (string.IsNullOrEmpty(property))
				return true;

			int delimiterPos = property.IndexOf(".");
			if (delimiterPos == -1)
				return SimpleHasProperty(obj, property);

			string intermediateProperty = property.Substring(0, delimiterPos);
			if (!SimpleHasProperty(obj, intermediateProperty))
				return false;

			var newObj = GetSimpleProperty(obj, intermediateProperty);
			string newProperty = property.Substring(delimiterPos + 1);

			return HasProperty(newObj, newProperty);
		}

		private static void SetSimpleProperty(this object obj, string property, object value)
		{
			PropertyInfo pi = obj.GetType().GetProperty(property);

			if (pi != null)
			{
				pi.SetValue(obj, value, null);
			}
			else
			{
				throw new NotImplementedException(string.Format("Свойство {0} не найдено", property));
			}
		}

		public static void SetProperty(this object obj, string property, object value)
		{
			if (string.IsNullOrEmpty(property))
			{
				obj = value;
				return;
			}

			// Every segment but the last is read with GetSimpleProperty, and the last is written
			// on the object found. A missing property at any step throws NotImplementedException
			// naming that property.
			int delimiterPos = property.IndexOf(".");
			if (delimiterPos == -1)
			{
				SetSimpleProperty(obj, property, value);
				return;
			}

			string intermediateProperty = property.Substring(0, delimiterPos);
			var newObj = GetSimpleProperty(obj, intermediateProperty);
			string newProperty = property.Substring(delimiterPos + 1);

			SetProperty(newObj, newProperty, value);
		}

		private static object GetSimpleProperty(this object obj, string property)
		{  //Приватный метод для "простого" получения свойства объекта.

			PropertyInfo pi = obj.GetType().GetProperty(property);

			if (pi != null)
			{
				return pi.GetValue(obj, null);
			}
			else
			{
				throw new NotImplementedException(string.Format("Свойство {0} не найдено", property));
			}
		}
		public static TValType GetProperty<TValType>(this object obj, string property)
		{
			return (TValType)GetProperty(obj, property);
		}

		public static object GetPropertyOrNull(this object obj, string propName)
		{
			// Any failure along the path, such as a missing property or a null intermediate value,
			// yields null, so null also stands for a property whose value is null.
			try { return GetProperty(obj, propName); }
			catch { return null; }
		}

		public static object GetProperty(this object obj, string property)
		{
			// An empty path returns obj itself, which lets callers with an empty SelectedValuePath
			// or data path use the object as the value.
			if (string.IsNullOrEmpty(property))
			{
				return obj;
			}

			int delimiterPos = property.IndexOf(".");
			if (delimiterPos == -1)
			{
				return GetSimpleProperty(obj, property);
			}

			string intermediateProperty = property.Substring(0, delimiterPos);
			var newObj = GetSimpleProperty(obj, intermediateProperty);
			string newProperty = property.Substring(delimiterPos + 1);

			return GetProperty(newObj, newProperty);
		}

		/// <summary>
		/// Rules in order: null and same-type values pass through; bool to Visibility maps true to
		/// Visible and false to Collapsed; then a TypeConverter declared on the target type, if it
		/// accepts the source type; then enum parsing, generic targets, byte arrays to ImageSource,
		/// and finally IConvertible. Anything left is returned unchanged.
		/// </summary>
		public static object CastOrConvert(this object obj, Type toType)
		{
			if (obj == null)
				return obj;

			if (obj.GetType() == toType)
				return obj;

			if (toType == typeof(Visibility) && obj is bool)
				return ((bool)obj) ? Visibility.Visible : Visibility.Collapsed;

			var converterAttribute = toType.GetCustomAttributes(typeof(TypeConverterAttribute), true).LastOrDefault() as TypeConverterAttribute;
			if (converterAttribute != null)
			{
				// The converter is created from its type name through a parameterless constructor,
				// and the conversion throws when there is none.
				Type t = Type.GetType(converterAttribute.ConverterTypeName);
				var ci = t.GetConstructor(Type.EmptyTypes);
				if (ci == null)
					throw new NotImplementedException("Trying to convert the value by type converter, which has no default constructor: " + t.ToString());

				var typeConverter = (TypeConverter)ci.Invoke(new object[] { });

				// The converter is asked about the value's type. When it can't convert from it,
				// conversion continues with the later rules.
				if (typeConverter.CanConvertFrom(obj.GetType()))
				{
					return typeConverter.ConvertFrom(obj);
				}
			}

			// Enum names are matched case-sensitively: "Red" parses for an enum with a Red member,
			// while "red" throws SomethingInvalidException. Numeric strings also parse.
			if (toType.IsEnum)
			{
				try
				{
					return Enum.Parse(toType, obj.ToString(), false);
				}
				catch (ArgumentException)
				{
					throw new SomethingInvalidException();
				}
			}

			// A generic target whose first type argument is an enum, such as a nullable enum,
			// parses the value as that enum. A nullable target turns an empty string into null and
			// otherwise converts to the underlying type, so "42" to int? gives 42.
			if (toType.IsGenericType)
			{
				if (toType.GetGenericArguments()[0].IsEnum)
				{
					try
					{
						return Enum.Parse(toType.GetGenericArguments()[0], obj.ToString(), false);
					}
					catch (ArgumentException)
					{
						throw new SomethingInvalidException();
					}
				}

				if (toType.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					if ((obj is string) && ((string)obj == string.Empty))
						return null;
					toType = toType.GetGenericArguments()[0];
				}

				if (obj is IConvertible)
					return ((IConvertible)obj).ToType(toType, null);
				return obj;
			}

			if (toType == typeof(ImageSource) && obj is byte[])
			{
				return ((byte[])obj).ConvertToImageSource();
			}

			if (obj is IConvertible)
				return ((IConvertible)obj).ToType(toType, null);
			return obj;
		}

		public static ImageSource ConvertToImageSource(this byte[] value)
		{
			var bitmapImage = new BitmapImage();
			var stream = new MemoryStream(value);
			SLWPFSelector.SetSource(bitmapImage, stream);
			stream.Close();
			return bitmapImage;
		}

		/// <summary>
		/// Hours are shown only when nonzero, and then the minutes take two digits; whole days count
		/// in the hours: 65s gives "1:05", 1h 2m 5s gives "1:02:05" and a day and 5s "24:00:05".
		/// </summary>
		public static string ToHHMMSS(this TimeSpan ts)
		{
			string res = string.Format("{0}:{1}", ts.Minutes, ts.Seconds.ToString().PadLeft(2, '0'));
			var hours = (int)ts.TotalHours;
			if (hours > 0)
				res = hours + ":" + res.PadLeft(5, '0');
			return res;
		}

		public static T[] ToArray2<T>(this System.Collections.ObjectModel.ObservableCollection<T> source)
		{
			return source.ToArray();
		}

		public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this System.Collections.Generic.IEnumerable<T> source)
		{
			// The new collection is separate from source, but the items themselves are shared.
			var res = new System.Collections.ObjectModel.ObservableCollection<T>();
			foreach (var u in source)
				res.Add(u);
			return res;
		}
	}
}
