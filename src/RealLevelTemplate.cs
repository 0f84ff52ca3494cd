/*
 * Maps each real level key to an integer difficulty, parsed on first use from the text passed to
 * SetSerializeCsv. Records are split on "%-%" and fields on "%^%", and each row is keyed by its
 * first field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealLevelTemplate 
{	
	public string key;
	public int Difficult;

	protected static Dictionary<string,RealLevelTemplate> msData = new Dictionary<string, RealLevelTemplate>();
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
		// Clearing first means a reparse replaces the rows instead of adding to them; a duplicate
		// key within one text still makes Add throw.
		msData.Clear();

		string[] arr = sCSV.Split(new string[]{"%-%"},StringSplitOptions.None);
		for(int i=0;i<arr.Length;++i)
		{
			string line = arr[i];
			string[] array = line.Split(new string[]{"%^%"},StringSplitOptions.None);
			RealLevelTemplate t = new RealLevelTemplate();			
			t.key = array[0];
			// A non-numeric difficulty becomes 0.
			Int32.TryParse(array[1],out t.Difficult);
			msData.Add(t.key,t);
		}
	}


	public static List<RealLevelTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<RealLevelTemplate> list = new List<RealLevelTemplate>();
		foreach(KeyValuePair<string,RealLevelTemplate> kv in msData)
		{
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	public static Dictionary<string,RealLevelTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	public static RealLevelTemplate Tem(params object[] keys)
	{
		Serialize();
		// Keys are joined with ":", so Tem("a", 2) looks up "a:2"; a single key is used as it is.
		string k = keys[0] + "";
		if(keys.Length > 1)
		{
			for(int i=1;i<keys.Length;++i)
			{
				k += ":" + keys[i];
			}
		}
		RealLevelTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}

}
