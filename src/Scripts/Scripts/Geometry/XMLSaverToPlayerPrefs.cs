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
	
	[ContextMenu("load")]
	public T1  Load()
	{
		if (PlayerPrefs.HasKey(PrefsName)) {
			T1 data = default(T1);
			string StrPlayerPrefsName = PlayerPrefs.GetString (PrefsName);

			XmlSerializer mailXmlSerializer = new XmlSerializer (typeof(T1));
			TextReader reader = new StringReader (StrPlayerPrefsName);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			data = (T1)mailXmlSerializer.Deserialize (XmlReader.Create(reader, settings));

			return data;
		}
		Debug.LogError("значение для типа "+typeof(T1)+" небыло загружено так как отсутствует сохранение на диске в PlayerPrefs");
		return default(T1);


	}

	public void Save(T1 data)
	{

		XmlSerializer mailXmlSerializer = new XmlSerializer (typeof(T1));

		StringWriter ws = new StringWriter();
		mailXmlSerializer.Serialize(ws, data);

		string str = ws.ToString();
		PlayerPrefs.SetString(PrefsName, str);
	}
}
