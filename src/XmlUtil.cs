using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes objects as XML with XmlSerializer; a missing or unreadable file reads as null.
/// </summary>
public class XmlUtil {

	public static T ReadXml<T>(string path)
	{
		if (!File.Exists(path))
			return default(T);
		try
		{
			using (FileStream fs = File.OpenRead(path))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
			}
		}
		catch (Exception e)
		{
			Debug.Log("ReadXml: " + path + " " + e.Message);
			return default(T);
		}
	}

	public static void writeXml<T>(T obj, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (FileStream fs = File.Create(path))
		{
			new XmlSerializer(typeof(T)).Serialize(fs, obj);
		}
	}

	public static T readXmlFromText<T>(string text)
	{
		using (StringReader sr = new StringReader(text))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(sr);
		}
	}
}
