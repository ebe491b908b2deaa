using System;
using System.Collections;
using System.Collections.Generic;

namespace pririto.storage
{
	/// <summary>
	/// Holds the app's stored data sets by key, each read into its model type. A set is loaded from
	/// the local data folder and replaced (and saved there) when the server sends a new one.
	/// </summary>
	public class StorageManager
	{
		public const string KNOBS = "knobs";

		private readonly Dictionary<string, Type> modelTypes = new Dictionary<string, Type>();
		private readonly Dictionary<string, DefaultModel> models = new Dictionary<string, DefaultModel>();
		private readonly DataStoring storing = new DataStoring();

		public StorageManager(Dictionary<string, Type> dataPaths)
		{
			modelTypes[KNOBS] = typeof(KnobsModel);
			if (dataPaths != null)
			{
				foreach (KeyValuePair<string, Type> path in dataPaths)
				{
					modelTypes[path.Key] = path.Value;
				}
			}
			storing.CreateBaseDirectory();
			foreach (string key in modelTypes.Keys)
			{
				models[key] = Build(key, storing.LoadData(key));
			}
		}

		/// <summary>
		/// The model stored under key; an unknown key gives an empty DefaultModel.
		/// </summary>
		public DefaultModel getData(string key)
		{
			DefaultModel model;
			if (!models.TryGetValue(key, out model))
			{
				model = Build(key, null);
				models[key] = model;
			}
			return model;
		}

		public KnobsModel getKnobs()
		{
			return (KnobsModel)getData(KNOBS);
		}

		/// <summary>
		/// Replaces the data under key and saves it locally.
		/// </summary>
		public void setData(string key, IDictionary data)
		{
			models[key] = Build(key, data);
			storing.SaveData(data, key);
		}

		private DefaultModel Build(string key, IDictionary data)
		{
			Type type;
			if (!modelTypes.TryGetValue(key, out type))
			{
				type = typeof(DefaultModel);
			}
			return (DefaultModel)Activator.CreateInstance(type, new object[] { data ?? new Dictionary<string, object>() });
		}
	}
}
