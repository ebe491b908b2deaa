using System.Collections;
using System.Collections.Generic;

namespace pririto.storage
{
	/// <summary>
	/// A stored data set (one JSON object) that a model class reads from.
	/// </summary>
	public class DefaultModel
	{
		protected IDictionary mainDataSource;

		public DefaultModel()
		{
			mainDataSource = new Dictionary<string, object>();
		}

		public DefaultModel(IDictionary data)
		{
			mainDataSource = data ?? new Dictionary<string, object>();
		}

		/// <summary>
		/// The name an entry is stored under: its first key, or an empty string for an empty entry.
		/// </summary>
		protected string getDataName(IDictionary item)
		{
			foreach (object key in item.Keys)
			{
				return key.ToString();
			}
			return string.Empty;
		}
	}
}
