using UnityEngine;
using System.IO;
using System.Text;

public class JSONSerialiser {

    private string path;

    private string filename;
    
    public JSONSerialiser(string filename)
    {

        // Save writes under persistentDataPath, the folder a built player can write to; Load reads
        // the saved file there first, else the one shipped in Resources.
        path = Application.persistentDataPath + "/";
        path += filename;
        this.filename = filename;

    }

    public void Save<T>(T data)
    {

        string jsonstring = MiniJSON.Json.Serialize(data);

        string filePath = path + ".json";
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));

        using (System.IO.StreamWriter writer = new StreamWriter(filePath,false,Encoding.UTF8))
        {
            writer.WriteLine(jsonstring);
        }
    }

    public T Load<T>() where T : new()
    {
        // Load uses the bare name without ".json", the extension that Save appends.
        TextAsset jsonfile = File.Exists(path + ".json") ? new TextAsset(File.ReadAllText(path + ".json")) : Resources.Load<TextAsset>(filename);

        if (jsonfile == null)
        {
            // A missing file yields a fresh item rather than null.
            return ItemFactory<T>.GetNewItem();
        }
        else
        {
           
            // The cast only succeeds if T matches the type MiniJSON returns for the file's
            // top-level value.
            return (T)MiniJSON.Json.Deserialize(jsonfile.text);
        }

    }


}
