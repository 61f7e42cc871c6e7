/*
 * Turns XML text into a dictionary of typed rows. LoadXMLDataFromFile reads a TextAsset from
 * Resources and passes its text to LoadXMLData. LoadXMLData builds one itemType instance per
 * element row and fills it by name through SetMember, which converts each text value with Convert.
 * Each row is then added under the int read back by GetMember for GameData.ID.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a GameData table: an XML root whose child elements are the rows. Each attribute or
/// child element of a row sets the row's property or field of that name; rows are keyed by id.
/// </summary>
public static class GameDataLoader
{
    /// <summary>
    /// Instance with NonPublic lets rows fill private instance members, but never static ones.
    /// </summary>
    private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    /// <summary>Reads the table from the TextAsset of that name under Resources.</summary>
    public static object LoadXMLDataFromFile(string fileName, Type dictType, Type itemType)
    {
        var asset = Resources.Load<TextAsset>(fileName);
        if (asset == null)
        {
            Debug.LogErrorFormat("GameDataLoader.LoadXMLDataFromFile: {0} not found", fileName);
            // An empty dictionary rather than null, so callers always get a dictType back.
            return Activator.CreateInstance(dictType);
        }
        return LoadXMLData(asset.text, fileName, dictType, itemType);
    }

    public static object LoadXMLData(string content, string fileName, Type dictType, Type itemType)
    {
        var map = (IDictionary)Activator.CreateInstance(dictType);
        var doc = new XmlDocument();
        doc.LoadXml(content);
        foreach (XmlNode row in doc.DocumentElement.ChildNodes)
        {
            if (row.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            // Passing true allows a nonpublic parameterless constructor.
            var item = Activator.CreateInstance(itemType, true);
            foreach (XmlAttribute attribute in row.Attributes)
            {
                SetMember(item, attribute.Name, attribute.Value);
            }
            // Child elements are applied after attributes, so the element wins when a name is
            // given both ways: <row id="1"><id>2</id></row> is keyed 2.
            foreach (XmlNode child in row.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    SetMember(item, child.Name, child.InnerText);
                }
            }
            // The member must hold an int, since the cast unboxes.
            var id = (int)GetMember(item, GameData.ID);
            // A repeated id keeps the first row and logs the later one.
            if (map.Contains(id))
            {
                Debug.LogErrorFormat("GameDataLoader.LoadXMLData: {0} id {1} repeated", fileName, id);
            }
            else
            {
                map.Add(id, item);
            }
        }
        return map;
    }

    private static object Convert(string text, Type type)
    {
        // The invariant culture parses "1.5" the same on every locale. Enum text must name a
        // member, such as "Fire".
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static void SetMember(object item, string name, string text)
    {
        var type = item.GetType();
        var property = type.GetProperty(name, MemberFlags);
        if (property != null)
        {
            property.SetValue(item, Convert(text, property.PropertyType), null);
            return;
        }
        var field = type.GetField(name, MemberFlags);
        if (field != null)
        {
            // A name matching neither a property nor a field is skipped silently.
            field.SetValue(item, Convert(text, field.FieldType));
        }
    }

    private static object GetMember(object item, string name)
    {
        var property = item.GetType().GetProperty(name, MemberFlags);
        return property != null ? property.GetValue(item, null) : item.GetType().GetField(name, MemberFlags).GetValue(item);
    }
}
