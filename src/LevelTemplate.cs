/*
 * Maps each level key to a real level name, parsed on first use from the text given to
 * SetSerializeCsv, with records split on "%-%" and fields on "%^%".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelTemplate 
{	
	public string key;
	public string realLevel;

	protected static Dictionary<string,LevelTemplate> msData = new Dictionary<string, LevelTemplate>();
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

		ConfigManager.Initialize();
		msData.Clear();

		string[] arr = sCSV.Split(new string[]{"%-%"},StringSplitOptions.None);
		for(int i=0;i<arr.Length;++i)
		{
			string line = arr[i];
			string[] array = line.Split(new string[]{"%^%"},StringSplitOptions.None);
			LevelTemplate t = new LevelTemplate();			
			t.key = array[0];
			// A record with fewer than two fields, such as an empty one after a trailing "%-%",
			// makes this index throw.
			t.realLevel = array[1];
			msData.Add(t.key,t);
		}
	}


	public static List<LevelTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<LevelTemplate> list = new List<LevelTemplate>();
		foreach(KeyValuePair<string,LevelTemplate> kv in msData)
		{
			// Each key gets a trailing ":" so that only whole segments match: keys (1) build "1:",
			// which matches "1" and "1:2" but not "10". With no keys, every row matches.
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	public static Dictionary<string,LevelTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	/// <summary>
	/// Returns null for an unknown key; a call with no keys throws on keys[0].
	/// </summary>
	public static LevelTemplate Tem(params object[] keys)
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
		LevelTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}

}
