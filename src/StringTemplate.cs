/*
 * Localized text per key, parsed on first use from whichever string table ConfigManager assigned.
 * MessageTemplate resolves its string keys through Tem, and the scene and application code read
 * .text from Tem's results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StringTemplate 
{	
	public string key;
	public string text;

	protected static Dictionary<string,StringTemplate> msData = new Dictionary<string, StringTemplate>();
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
			StringTemplate t = new StringTemplate();			
			t.key = array[0];
			// Only the second field is kept; anything after another "%^%" is ignored.
			t.text = array[1];
			msData.Add(t.key,t);
		}
	}


	/// <summary>
	/// A call with no keys builds the prefix "" and returns every row.
	/// </summary>
	public static List<StringTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<StringTemplate> list = new List<StringTemplate>();
		foreach(KeyValuePair<string,StringTemplate> kv in msData)
		{
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	public static Dictionary<string,StringTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	/// <summary>
	/// Returns null when the joined key is absent; Tem("notify","nextday") looks up
	/// "notify:nextday".
	/// </summary>
	public static StringTemplate Tem(params object[] keys)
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
		StringTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}

}
