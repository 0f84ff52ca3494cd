/*
 * Static table of item rows, parsed on first use from the text set by SetSerializeCsv. Records are
 * split on "%-%" and fields on "%^%", and each row is stored under its first field. Tem joins its
 * keys with ":" for an exact lookup; Lis returns rows whose key starts with the joined prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemTemplate 
{	
	public string key;
	public int LockType;
	public string purchaseKey;
	public int coin;
	public int getfree;
	public string ballType;
	public string name;

	protected static Dictionary<string,ItemTemplate> msData = new Dictionary<string, ItemTemplate>();
	protected static string sCSV = "";
	public static void SetSerializeCsv(string csv)
	{
		sCSV = csv;
		// Clearing the flag makes the next lookup reparse the new text.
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

		// This runs after the flag is set; if it loads the texts, its SetSerializeCsv call clears
		// the flag again, and the loop below parses the text it just assigned.
		ConfigManager.Initialize();
		msData.Clear();

		string[] arr = sCSV.Split(new string[]{"%-%"},StringSplitOptions.None);
		for(int i=0;i<arr.Length;++i)
		{
			string line = arr[i];
			string[] array = line.Split(new string[]{"%^%"},StringSplitOptions.None);
			ItemTemplate t = new ItemTemplate();			
			t.key = array[0];
			// Numeric fields that fail to parse become 0.
			Int32.TryParse(array[1],out t.LockType);
			t.purchaseKey = array[2];
			Int32.TryParse(array[3],out t.coin);
			Int32.TryParse(array[4],out t.getfree);
			t.ballType = array[5];
			t.name = array[6];
			// Every record needs seven fields and a unique key, or the indexing or Add throws.
			msData.Add(t.key,t);
		}
	}


	public static List<ItemTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<ItemTemplate> list = new List<ItemTemplate>();
		foreach(KeyValuePair<string,ItemTemplate> kv in msData)
		{
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	public static Dictionary<string,ItemTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	public static ItemTemplate Tem(params object[] keys)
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
		ItemTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}
	
}
