/*
 * Turns comma-separated text into rows of string fields held by a CSVFile. BaseCSVHelper finds the
 * text in one of three places: a file under Application.dataPath, a Resources text asset, or a
 * Resources asset that is decrypted with SecurityPlayerPrefs.Decrypt and read as UTF-8. It then
 * passes that text to a CSVFile.Load overload. A failed lookup logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class CSVFile
{
	/// <summary>
	/// Accepted rows in file order; each Load call appends, so loading twice into one instance
	/// keeps both sets of rows.
	/// </summary>
	private List<string[]> m_data = new List<string[]>();

	public List<string[]> Data { get { return m_data; } }

	public void Load(TextAsset data)
	{
		string[] _splitedCsv = data.text.Split('\n');

		for (int i = 0; i < _splitedCsv.Length; i++)
		{
			// Stripping carriage returns after splitting on newline makes CRLF and LF files parse
			// the same way.
			_splitedCsv[i] = Regex.Replace(_splitedCsv[i], "\r", string.Empty);

			string[] _splitedLine = _splitedCsv[i].Split(',');
			if (_splitedLine.Length > 1)
			{
				int _index = 0;
				if (int.TryParse(_splitedLine[0], out _index) == true)
				{
					// A line is kept only if it splits into at least two fields and its first
					// field parses as an integer above zero, so headers, blank lines and rows
					// keyed 0 or below are dropped; "3,a,b" is kept as [3,a,b], "id,name" is not.
					if (_index > 0)
						m_data.Add(_splitedLine);
				}
			}
		}
	}
	/// <summary>
	/// Applies the same filtering as the TextAsset overload to text already in memory, which is
	/// what both Load and LoadEncInResource use.
	/// </summary>
	public void Load(string text)
	{
		string[] _splitedCsv = text.Split('\n');

		for (int i = 0; i < _splitedCsv.Length; i++)
		{
			_splitedCsv[i] = Regex.Replace(_splitedCsv[i], "\r", string.Empty);

			string[] _splitedLine = _splitedCsv[i].Split(',');
			if (_splitedLine.Length > 1)
			{
				int _index = 0;
				if (int.TryParse(_splitedLine[0], out _index) == true)
				{
					if (_index > 0)
						m_data.Add(_splitedLine);
				}
			}
		}
	}
}

public class BaseCSVHelper
{
	/// <summary>
	/// Reads a plain CSV file at csvPath under Application.dataPath (the editor's tables); null,
	/// with an error logged, when the file is missing.
	/// </summary>
	public static CSVFile Load(string csvPath)
	{
		string _path = System.IO.Path.Combine(Application.dataPath, csvPath);
		if (System.IO.File.Exists(_path) == false)
		{
			Debug.LogError("[csv] Invalid csv Path : " + _path);
			return null;
		}
		CSVFile _file = new CSVFile();
		_file.Load(System.IO.File.ReadAllText(_path));
		return _file;
	}
	public static CSVFile LoadInResource(string csvPath)
	{
		TextAsset _csvData = Resources.Load(csvPath, typeof(TextAsset)) as TextAsset;
		if (_csvData == null)
		{
			Debug.LogError("[csv] Invalid csv Path : " + csvPath);
			return null;
		}
		CSVFile _file = new CSVFile();
		_file.Load(_csvData);
		return _file;
	}
	public static CSVFile LoadEncInResource(string csvPath)
	{
		TextAsset _csvData = Resources.Load(csvPath, typeof(TextAsset)) as TextAsset;
		if (_csvData == null)
		{
			Debug.LogError("[csv] Invalid enc Path : " + csvPath);
			return null;
		}
		Debug.Log("[debug] encData File Size [" + csvPath + "] : " + _csvData.bytes.Length);
		byte[] data = SecurityPlayerPrefs.Decrypt(_csvData.bytes);
		string decText = System.Text.Encoding.UTF8.GetString(data);
		CSVFile _file = new CSVFile();
		_file.Load(decText);
		return _file;
	}
}
