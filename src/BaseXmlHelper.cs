/*
 * Loads XML from a TextAsset or a Resources path into an XmlDocument, and reads typed attribute
 * values from nodes. Each GetValue returns false when the attribute is absent and sets a fallback:
 * an empty string, -1 or false.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class BaseXmlHelper
{
	public static XmlDocument LoadInResource(TextAsset xmlData)
	{
		XmlDocument _document = new XmlDocument();
		// A null asset is logged and gives null, not an empty document.
		if (xmlData == null)
		{
			Debug.Log("Invalid xmlData");
			return null;
		}

		using (XmlReader reader = XmlReader.Create(new StringReader(xmlData.text)))
		{
			_document.Load(reader);
		}

		return _document;
	}
	public static XmlDocument LoadInResource(string xmlPath)
	{
		XmlDocument _document = new XmlDocument();
		TextAsset _xmlData = Resources.Load(xmlPath, typeof(TextAsset)) as TextAsset;
		if (_xmlData == null)
		{
			Debug.Log("Invalid xml Path : " + xmlPath);
			return null;
		}

		using (XmlReader _reader = XmlReader.Create(new StringReader(_xmlData.text)))
		{
			_document.Load(_reader);
		}

		return _document;
	}

	public static bool GetValue(XmlNode xn, string key, out string value)
	{
		var _attribute = xn.Attributes[key];
		if (_attribute == null)
		{
			value = string.Empty;
			return false;
		}
		value = _attribute.Value;
		return true;
	}
	public static bool GetValue(XmlNode xn, string key, out int value)
	{
		var _attribute = xn.Attributes[key];
		if (_attribute == null)
		{
			value = -1;
			return false;
		}
		// XmlConvert uses XML number syntax regardless of culture, and malformed text throws
		// instead of returning false.
		value = XmlConvert.ToInt32(_attribute.Value);
		return true;
	}
	public static bool GetValue(XmlNode xn, string key, out double value)
	{
		var _attribute = xn.Attributes[key];
		if (_attribute == null)
		{
			value = -1;
			return false;
		}
		value = XmlConvert.ToDouble(_attribute.Value);
		return true;
	}
	public static bool GetValue(XmlNode xn, string key, out bool value)
	{
		var _attribute = xn.Attributes[key];
		if (_attribute == null)
		{
			value = false;
			return false;
		}
		// Only the exact lowercase strings true and false are accepted; "True" or "1" sets false
		// and returns false.
		if (_attribute.Value == "true")
		{
			value = true;
		}
		else if (_attribute.Value == "false")
		{
			value = false;
		}
		else
		{
			value = false;
			return false;
		}
		return true;
	}
}
