/*
 * Stores one value of T1 as an XML string under a fixed PlayerPrefs key and reads it back with
 * XmlSerializer, so T1 must be serializable by it.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


public class XMLSaverToPlayerPrefs<T1> {

	
    string PrefsName ="defaut";
	public XMLSaverToPlayerPrefs(string name)
	{
        PrefsName = name;
	}
	
	/// <summary>
	/// A missing key logs an error and returns default(T1), which is null for classes. Parsing
	/// refuses DTDs and sets no XmlResolver.
	/// </summary>
	[ContextMenu("load")]
	public T1  Load()
	{
		if (PlayerPrefs.HasKey(PrefsName)) {
			T1 data = default(T1);
			string savedXml = PlayerPrefs.GetString (PrefsName);

			XmlSerializer xmlSerializer = new XmlSerializer (typeof(T1));
			TextReader reader = new StringReader (savedXml);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			data = (T1)xmlSerializer.Deserialize (XmlReader.Create(reader, settings));

			return data;
		}
		Debug.LogError("значение для типа "+typeof(T1)+" небыло загружено так как отсутствует сохранение на диске в PlayerPrefs");
		return default(T1);


	}

	/// <summary>
	/// Overwrites any earlier value under the same key.
	/// </summary>
	public void Save(T1 data)
	{

		XmlSerializer xmlSerializer = new XmlSerializer (typeof(T1));

		StringWriter ws = new StringWriter();
		xmlSerializer.Serialize(ws, data);

		PlayerPrefs.SetString(PrefsName, ws.ToString());
	}
}
