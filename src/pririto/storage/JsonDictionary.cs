using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace pririto.storage
{
	/// <summary>
	/// Typed reads over a parsed JSON object: each getter converts the stored value and falls back
	/// to the given default when the key is missing or the value does not convert.
	/// </summary>
	public class JsonDictionary
	{
		public static readonly DateTime UnixTimeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private readonly IDictionary data;

		public JsonDictionary()
		{
			data = new Dictionary<string, object>();
		}

		/// <summary>
		/// Wraps the dictionary (not a copy); null gives an empty one.
		/// </summary>
		public JsonDictionary(IDictionary data)
		{
			this.data = data ?? new Dictionary<string, object>();
		}

		public IDictionary getData()
		{
			return data;
		}

		public bool Contains(string key)
		{
			return data.Contains(key);
		}

		public void Add(string key, object value)
		{
			data[key] = value;
		}

		public string getString(string key, string defaultValue)
		{
			object v = data[key];
			return v == null ? defaultValue : v.ToString();
		}

		public int getInt(string key, int defaultValue)
		{
			decimal d;
			return TryDecimal(data[key], out d) ? (int)d : defaultValue;
		}

		public float getFloat(string key, float defaultValue)
		{
			decimal d;
			return TryDecimal(data[key], out d) ? (float)d : defaultValue;
		}

		public decimal getDecimal(string key, decimal defaultValue = 0)
		{
			decimal d;
			return TryDecimal(data[key], out d) ? d : defaultValue;
		}

		public bool getBool(string key, bool defaultValue = false)
		{
			object v = data[key];
			if (v is bool)
			{
				return (bool)v;
			}
			bool b;
			if (v != null && bool.TryParse(v.ToString(), out b))
			{
				return b;
			}
			decimal d;
			return TryDecimal(v, out d) ? d != 0 : defaultValue;
		}

		public IList getList(string key)
		{
			return data[key] as IList;
		}

		/// <summary>
		/// The object under key, or null when there is none.
		/// </summary>
		public JsonDictionary getJsonDictionary(string key)
		{
			IDictionary d = data[key] as IDictionary;
			return d == null ? null : new JsonDictionary(d);
		}

		/// <summary>
		/// A date written as text; UnixTimeZero when missing or unreadable.
		/// </summary>
		public DateTime getDate(string key)
		{
			object v = data[key];
			if (v is DateTime)
			{
				return (DateTime)v;
			}
			DateTime date;
			if (v != null && DateTime.TryParse(v.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
			{
				return date;
			}
			return UnixTimeZero;
		}

		/// <summary>
		/// A time given as seconds since 1970 (UTC).
		/// </summary>
		public DateTime getEpochInUTC(string key)
		{
			decimal seconds;
			return TryDecimal(data[key], out seconds) ? UnixTimeZero.AddSeconds((double)seconds) : UnixTimeZero;
		}

		public override string ToString()
		{
			return MiniJSON.Json.Serialize(data);
		}

		private static bool TryDecimal(object v, out decimal result)
		{
			result = 0;
			if (v == null || v is bool)
			{
				return false;
			}
			if (v is IConvertible && !(v is string))
			{
				try
				{
					result = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return decimal.TryParse(v.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
		}
	}
}
