// Stand-in for the Unity engine: Resources (files under <output>/Resources/) and TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Load finds only .xml files, as TextAsset, so other assets give null, unlike Unity;
	/// UnloadUnusedAssets returns null rather than an AsyncOperation.
	/// </summary>
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AsyncOperation { }

	public static class Resources
	{
		static readonly string[] TextExtensions = { ".xml" };

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				Object asset = null;
				if (Array.IndexOf(TextExtensions, ext) >= 0)
					asset = new TextAsset { text = File.ReadAllText(file) };
				if (asset != null && type.IsInstanceOfType(asset))
				{
					asset.name = Path.GetFileNameWithoutExtension(file);
					return asset;
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() => null;
	}
}
