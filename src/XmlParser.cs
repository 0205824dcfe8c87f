using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

/// <summary>
/// Reads a data table written as &lt;rows&gt;&lt;row&gt;&lt;Field&gt;value&lt;/Field&gt;...&lt;/row&gt;...&lt;/rows&gt;.
/// Each row gives one T; each child element fills the public field of that name, and an element
/// with no such field is ignored. A field with no element keeps its initial value.
/// </summary>
public static class XmlParser
{
    /// <summary>
    /// pathOrText is a Resources path without extension, or the XML itself when isText is set.
    /// Returns null when there is no such resource. isEncrypted and isCached are accepted for the
    /// callers and change nothing.
    /// </summary>
    public static List<T> Read<T>(string pathOrText, bool isEncrypted = false, bool isCached = false, bool isText = false) where T : new()
    {
        string text = pathOrText;
        if (!isText)
        {
            TextAsset asset = Resources.Load<TextAsset>(pathOrText);
            if (asset == null)
                return null;
            text = asset.text;
        }

        List<T> list = new List<T>();
        foreach (XElement row in XDocument.Parse(text).Root.Elements())
        {
            T item = new T();
            foreach (XElement cell in row.Elements())
            {
                FieldInfo field = typeof(T).GetField(cell.Name.LocalName);
                if (field != null)
                    field.SetValue(item, field.FieldType.IsEnum
                        ? Enum.Parse(field.FieldType, cell.Value)
                        : Convert.ChangeType(cell.Value, field.FieldType, CultureInfo.InvariantCulture));
            }
            list.Add(item);
        }
        return list;
    }
}
