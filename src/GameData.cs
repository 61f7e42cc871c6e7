/*
 * Loads typed data tables from XML into dictionaries keyed by int, for subclasses of this abstract
 * base to call. The parameterless GetDataMap reads a static field named "fileName" on T by
 * reflection and passes its value to the file-based overload. GetDataMapFromText parses XML
 * already held in memory, and both overloads hand the parsing to GameDataLoader.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;

public abstract class GameData
{
    public const string ID = "id";

	protected GameData()
	{
	}

    public int id { get; protected set; }

    protected static Dictionary<int, T> GetDataMap<T>() 
    {
        Dictionary<int, T> result;

        System.Type type = typeof(T);
        // Only a public field is found, and GetValue(null) reads it as a static field. If T has no
        // such field, an empty map is returned instead of null.
        FieldInfo fileNameField = type.GetField("fileName");
        if (fileNameField != null)
        {
            string fileName = fileNameField.GetValue(null) as string;
            result = GetDataMap<T>(fileName);
        }
        else
        {
            result = new Dictionary<int, T>();
        }

        return result;
    }

    protected static Dictionary<int, T> GetDataMap<T>(string fileName)
    {
        Dictionary<int, T> result;

        Stopwatch sw = new Stopwatch();
        sw.Start();
        System.Type type = typeof(T);
        object mapObject = GameDataLoader.LoadXMLDataFromFile(fileName, typeof(Dictionary<int, T>), type);
        // The as cast yields null when the loader returns anything other than a Dictionary<int,
        // T>.
        result = mapObject as Dictionary<int, T>;

        sw.Stop();
        return result;
    }

    protected static Dictionary<int, T> GetDataMapFromText<T>(string content, string fileName = "")
    {
        Dictionary<int, T> result;
        
        Stopwatch sw = new Stopwatch();
        sw.Start();
        System.Type type = typeof(T);
        object mapObject = GameDataLoader.LoadXMLData(content, fileName, typeof(Dictionary<int, T>), type);
        result = mapObject as Dictionary<int, T>;
        
        sw.Stop();
        return result;
    }
}
