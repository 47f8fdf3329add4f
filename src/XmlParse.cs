using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Saves one file under persistentDataPath and loads it, else the one shipped in Resources, through
/// XmlSerializer, as JSONSerialiser does for JSON.
/// </summary>
public class XmlParse
{

	private string filename;

	string FilePath { get { return Application.persistentDataPath + "/" + filename + ".xml"; } }

	public XmlParse(string filename)
	{
		this.filename = filename;
	}

	/// <summary>
	/// Writes under persistentDataPath with ".xml" added, so that Load can later find the file by name.
	/// No byte order mark: XmlSerializer rejects text that starts with one.
	/// </summary>
	public void Save<T>(T data)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		using (StreamWriter writer = new StreamWriter(FilePath, false, new UTF8Encoding(false)))
		{
			new XmlSerializer(typeof(T)).Serialize(writer, data);
		}
	}

	public T Load<T>() where T : new()
	{
		TextAsset xmlfile = File.Exists(FilePath) ? new TextAsset(File.ReadAllText(FilePath)) : Resources.Load<TextAsset>(filename);

		if (xmlfile == null)
		{
			// A missing file yields a fresh item rather than null.
			return ItemFactory<T>.GetNewItem();
		}

		using (StringReader reader = new StringReader(xmlfile.text))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
