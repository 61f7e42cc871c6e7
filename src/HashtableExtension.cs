using System.Collections;

public static class HashtableExtension
{
    /// <summary>
    /// The table as a JSON object; keys are written as strings and values as JSON values.
    /// </summary>
    public static string toJson(this Hashtable table)
    {
        return System.Text.Json.JsonSerializer.Serialize(table);
    }
}
