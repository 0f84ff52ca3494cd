/*
 * Sound settings per key (clip path, delay, volume and loop flag), parsed on first use from the
 * text given to SetSerializeCsv, with records split on "%-%" and fields on "%^%".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SoundTemplate 
{	
	public string key;
	public string ClipPath;
	public float Delay;
	public float volume;
	public bool IsLoop;

	protected static Dictionary<string,SoundTemplate> msData = new Dictionary<string, SoundTemplate>();
	protected static string sCSV = "";
	public static void SetSerializeCsv(string csv)
	{
		sCSV = csv;
		sInitialized = false;
	} 

	protected static bool sInitialized = false;
	protected static void Serialize()
	{
		if(sInitialized)
		{
			return;
		}

		sInitialized = true;

		// This may reassign sCSV through SetSerializeCsv before the loop below reads it.
		ConfigManager.Initialize();
		msData.Clear();

		string[] arr = sCSV.Split(new string[]{"%-%"},StringSplitOptions.None);
		for(int i=0;i<arr.Length;++i)
		{
			string line = arr[i];
			string[] array = line.Split(new string[]{"%^%"},StringSplitOptions.None);
			SoundTemplate t = new SoundTemplate();			
			t.key = array[0];
			t.ClipPath = array[1];
			// Delay and volume are written with a decimal point whatever the device's language;
			// unparsable values become 0.
			float.TryParse(array[2],NumberStyles.Float,CultureInfo.InvariantCulture,out t.Delay);
			float.TryParse(array[3],NumberStyles.Float,CultureInfo.InvariantCulture,out t.volume);
			// Boolean.TryParse accepts "true" or "false" in any letter case; anything else leaves
			// IsLoop false.
			Boolean.TryParse(array[4],out t.IsLoop);
			// Each record needs five fields and a key not seen before, or the indexing or Add
			// throws.
			msData.Add(t.key,t);
		}
	}


	public static List<SoundTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<SoundTemplate> list = new List<SoundTemplate>();
		foreach(KeyValuePair<string,SoundTemplate> kv in msData)
		{
			// Lis("bgm") matches "bgm" and "bgm:x" but not "bgm2", because each key is compared
			// with a ":" appended.
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy.
	/// </summary>
	public static Dictionary<string,SoundTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	public static SoundTemplate Tem(params object[] keys)
	{
		Serialize();
		string k = keys[0] + "";
		if(keys.Length > 1)
		{
			for(int i=1;i<keys.Length;++i)
			{
				k += ":" + keys[i];
			}
		}
		SoundTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}
}
