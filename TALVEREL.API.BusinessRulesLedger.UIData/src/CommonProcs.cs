using System;
using System.Globalization;

namespace TALVEREL.CommonProcs
{
	/// <summary>
	/// A date held as a TALVEREL Julian day number, the count of days of the Julian day
	/// calendar; 0 means no date.
	/// </summary>
	public class TALVERELDateTime
	{
		// The Julian day number of 1 January of the year 1.
		private const int JulianDayOfDateTimeMin = 1721426;

		private readonly int m_julian;

		public TALVERELDateTime(int TALVERELJulian)
		{
			m_julian = TALVERELJulian;
		}

		public TALVERELDateTime(DateTime Date)
		{
			m_julian = (Date.Date - DateTime.MinValue).Days + JulianDayOfDateTimeMin;
		}

		public static TALVERELDateTime FromTALVERELJulian(int TALVERELJulian)
		{
			return new TALVERELDateTime(TALVERELJulian);
		}

		public static explicit operator TALVERELDateTime(DateTime Date)
		{
			return new TALVERELDateTime(Date);
		}

		public int ToTALVERELJulian()
		{
			return m_julian;
		}

		/// <summary>
		/// The date in the current culture's short form, which DateTime.Parse reads back; "" for
		/// no date.
		/// </summary>
		public string ToShortDateString()
		{
			return m_julian == 0 ? "" : ToDateTime().ToShortDateString();
		}

		/// <summary>
		/// The date as MM/dd/yy, eight characters; "" for no date.
		/// </summary>
		public override string ToString()
		{
			return m_julian == 0 ? "" : ToDateTime().ToString("MM/dd/yy", CultureInfo.InvariantCulture);
		}

		private DateTime ToDateTime()
		{
			return DateTime.MinValue.AddDays(m_julian - JulianDayOfDateTimeMin);
		}
	}

	public class StringContents
	{
		/// <summary>
		/// True when double.Parse reads the text as a number written without an exponent.
		/// </summary>
		public static bool IsNumeric(string Text)
		{
			double value;
			return double.TryParse(Text, (NumberStyles.Float & ~NumberStyles.AllowExponent) | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
		}

		public static bool IsPositiveNumber(string Text)
		{
			return IsNumeric(Text) && double.Parse(Text) > 0;
		}
	}

	public class StringConvert
	{
		/// <summary>
		/// The text padded with spaces, or cut, to exactly Width characters.
		/// </summary>
		public static char[] ToSpacePaddedCharArray(string Text, int Width)
		{
			return (Text ?? "").PadRight(Width).Substring(0, Width).ToCharArray();
		}
	}

	/// <summary>
	/// A number written in base 36 (0-9, then A-Z, in either case).
	/// </summary>
	public class Base36
	{
		private readonly int m_value;

		public Base36(string Text)
		{
			if (Text == null || Text.Length == 0)
				throw new InvalidBase36NumberException(Text);
			foreach (char c in Text.ToUpperInvariant())
			{
				int digit = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(c);
				if (digit == -1 || m_value > (int.MaxValue - digit) / 36)
					throw new InvalidBase36NumberException(Text);
				m_value = m_value * 36 + digit;
			}
		}

		public static explicit operator int(Base36 Number)
		{
			return Number.m_value;
		}
	}

	public class InvalidBase36NumberException : Exception
	{
		public InvalidBase36NumberException(string Text)
			: base("'" + Text + "' is not a base 36 number.")
		{
		}
	}
}
