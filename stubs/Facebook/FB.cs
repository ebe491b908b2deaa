// Stand-in for the Facebook Unity SDK: init succeeds, nobody is logged in, and login, requests and Graph calls fail with an error.
using System.Collections.Generic;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public sealed class FB
{
	static Facebook.IFacebook facebook;

	public static bool IsLoggedIn { get { return facebook != null && facebook.IsLoggedIn; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse = null)
	{
		// The callback runs at once, before Init returns, and onHideUnity is never called; the
		// real SDK finishes init later and calls onHideUnity when its dialogs cover the game.
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("Facebook: login to " + scope + " cancelled (no Facebook here)");
		if (callback != null)
			callback(new FBResult("{\"is_logged_in\":false,\"cancelled\":true}", "Login cancelled"));
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (callback != null)
			callback(new FBResult("", "Not logged in"));
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (callback != null)
			callback(new FBResult("", "Not logged in"));
	}

	// A platform loader hands its IFacebook to FB once it starts, then removes itself.
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract Facebook.IFacebook fb { get; }

		void Start()
		{
			facebook = fb;
			Destroy(this);
		}
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public interface IFacebook
	{
		bool IsLoggedIn { get; }
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		/// <summary>
		/// This is always false here; the real iOS class reports the session's login state.
		/// </summary>
		public bool IsLoggedIn { get { return false; } }
	}

	public enum IfNotExist { AddNew, ReturnNull }

	public static class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			GameObject holder = GameObject.Find(gameObjectName);
			if (holder == null)
			{
				holder = new GameObject(gameObjectName);
				Object.DontDestroyOnLoad(holder);
			}
			T component = holder.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew)
				component = holder.AddComponent<T>();
			return component;
		}
	}
}
