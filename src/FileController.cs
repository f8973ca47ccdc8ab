using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps one T as an XML file in Application.persistentDataPath.
/// </summary>
public static class FileController<T> where T : new()
{
	static string FilePath {
		get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".xml"); }
	}

	public static void save(T data)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StreamWriter writer = new StreamWriter(FilePath)) {
			serializer.Serialize(writer, data);
		}
	}

	/// The saved T; a new one where there is no file or it cannot be read.
	public static T load()
	{
		if (!File.Exists(FilePath)) {
			return new T();
		}
		try {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StreamReader reader = new StreamReader(FilePath)) {
				return (T)serializer.Deserialize(reader);
			}
		} catch (System.Exception e) {
			Debug.LogWarning("save file unreadable, starting a new one: " + e.Message);
			return new T();
		}
	}
}
