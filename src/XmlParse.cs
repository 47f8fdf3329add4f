using UnityEngine;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Saves and loads one file under Resources through XmlSerializer, as JSONSerialiser does for JSON.
/// </summary>
public class XmlParse
{

	private string filename;

	public XmlParse(string filename)
	{
		this.filename = filename;
	}

	/// <summary>
	/// Writes under Assets/Resources with ".xml" added, so that Load can later find the file by name.
	/// No byte order mark: XmlSerializer rejects text that starts with one.
	/// </summary>
	public void Save<T>(T data)
	{
		using (StreamWriter writer = new StreamWriter(Application.dataPath + "/Resources/" + filename + ".xml", false, new UTF8Encoding(false)))
		{
			new XmlSerializer(typeof(T)).Serialize(writer, data);
		}
	}

	public T Load<T>() where T : new()
	{
		TextAsset xmlfile = Resources.Load<TextAsset>(filename);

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
