/*
 * Serializable sound entry: a key and name, with volume, loop flag, a maximum count and the
 * AudioClip to play.
 */
using UnityEngine;
using System;

[Serializable]
public class CSVSoundInfo
{
	public int key;
	public string name;
	public float volume;
	public bool loop;
	public int maxCount;
	public AudioClip clip;

	public override string ToString()
	{
		// Prints volume under the label value.
		return string.Format("[CSVSystemValue: key={0}, name={1}, value={2}]", key, name, volume);
	}
}
