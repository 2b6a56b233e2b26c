// Small replacement of Easy Save 2's web upload and download (ES2Web) and local loading (ES2), with a text format
// of its own: one value a line, invariant culture. Requests go through WWW, so BB_SERVER_URL applies.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class ES2Web
{
	readonly string url;

	public bool isError;
	public string errorCode = "";
	public string error = "";
	public string text = "";

	public ES2Web(string url)
	{
		this.url = url;
	}

	public IEnumerator Upload<T>(T[] data)
	{
		string body = string.Join("\n", data.Select(v => ES2.Write(v)));
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(body));
		yield return www;
		Finish(www);
	}

	public IEnumerator Download()
	{
		WWW www = new WWW(url);
		yield return www;
		Finish(www);
	}

	void Finish(WWW www)
	{
		text = www.text;
		isError = !string.IsNullOrEmpty(www.error);
		error = www.error ?? "";
		// The server names what went wrong with a two-digit code in the body ("05": no such file).
		errorCode = isError ? (www.text.Trim().Length == 2 ? www.text.Trim() : "00") : "";
	}

	public void SaveToFile(string name)
	{
		Directory.CreateDirectory(ES2.Folder);
		File.WriteAllText(Path.Combine(ES2.Folder, name), text);
	}
}

public static class ES2
{
	internal static string Folder
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("BB_DATA_DIR");
			return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "showjumping-data") : dir;
		}
	}

	// identifier: "file?tag=X"
	public static T[] LoadArray<T>(string identifier)
	{
		string file = identifier.Split('?')[0];
		string content = File.ReadAllText(Path.Combine(Folder, file));
		return content.Length == 0 ? new T[0] : content.Split('\n').Select(line => (T)Read(line, typeof(T))).ToArray();
	}

	internal static string Write(object value)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		switch (value)
		{
			case Vector3 v: return string.Format(c, "{0:R} {1:R} {2:R}", v.x, v.y, v.z);
			case Quaternion q: return string.Format(c, "{0:R} {1:R} {2:R} {3:R}", q.x, q.y, q.z, q.w);
			default: return System.Convert.ToString(value, c);
		}
	}

	static object Read(string line, Type type)
	{
		float[] f = type == typeof(Vector3) || type == typeof(Quaternion)
			? line.Split(' ').Where(p => p.Length > 0).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray() : null;
		if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
		if (type == typeof(Quaternion)) return new Quaternion(f[0], f[1], f[2], f[3]);
		if (type.IsEnum) return Enum.Parse(type, line);
		return System.Convert.ChangeType(line, type, CultureInfo.InvariantCulture);
	}
}
