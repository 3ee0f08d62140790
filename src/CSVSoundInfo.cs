using UnityEngine;
using System;

[Serializable]
public class CSVSoundInfo
{
	public int key;
	public string name;
	public float volumn;
	public bool loop;
	public int maxCount;
	public AudioClip clip;

	public override string ToString()
	{
		// Prints volumn under the label value.
		return string.Format("[CSVSystemValue: key={0}, name={1}, value={2}]", key, name, volumn);
	}
}
