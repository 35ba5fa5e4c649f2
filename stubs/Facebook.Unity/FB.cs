// Stand-in for the Facebook SDK: nothing is posted or sent; a share or app request is printed to standard output and answered at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<in T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { }

	class Result : IShareResult, IAppRequestResult
	{
		/// <summary>
		/// Error is always null and Cancelled always false here; the real SDK reports errors and
		/// user cancellations.
		/// </summary>
		public string Error => null;
		public bool Cancelled => false;
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public static class FB
	{

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			onInitComplete?.Invoke();
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
			FacebookDelegate<IShareResult> callback = null)
		{
			Console.WriteLine("[Facebook] share: \"" + contentTitle + "\" / \"" + contentDescription + "\" link " + contentURL + " photo " + photoURL);
			callback?.Invoke(new Result { RawResult = "{\"posted\":true}", ResultDictionary = new Dictionary<string, object> { { "posted", true } } });
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Console.WriteLine("[Facebook] app request: \"" + message + "\" title \"" + title + "\"");
			callback?.Invoke(new Result { RawResult = "{}", ResultDictionary = new Dictionary<string, object>() });
		}
	}
}
