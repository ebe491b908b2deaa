using System.Collections;

namespace pririto.storage
{
	/// <summary>
	/// The server's feature switches ("knobs"): per-feature settings read from the stored knobs.
	/// </summary>
	public class KnobsModel : DefaultModel
	{
		public KnobsModel() : base()
		{
		}

		public KnobsModel(IDictionary data) : base(data)
		{
		}

		/// <summary>
		/// Per-feature availability by knob name, or null when the server sent none.
		/// </summary>
		public object getFeatureConfiguration()
		{
			return mainDataSource["features"];
		}

		public JsonDictionary getUpdatePromptConfiguration()
		{
			return Section("update_prompt");
		}

		/// <summary>
		/// The news flash, or null when there is none.
		/// </summary>
		public JsonDictionary getNewsFlashConfiguration()
		{
			IDictionary d = mainDataSource["news_flash"] as IDictionary;
			return d == null ? null : new JsonDictionary(d);
		}

		public JsonDictionary getProgressiveJackpotConfiguration()
		{
			return Section("progressive_jackpot");
		}

		public bool IsRNGGodEnabled()
		{
			return new JsonDictionary(mainDataSource).getBool("rng_god", false);
		}

		/// <summary>
		/// The settings under key, empty when missing.
		/// </summary>
		private JsonDictionary Section(string key)
		{
			return new JsonDictionary(mainDataSource[key] as IDictionary);
		}
	}
}
