/*
 * Message rows whose second field is a comma-separated list of string keys. The keys are resolved
 * through StringTemplate while parsing, so reading a message also parses the string table. text
 * holds the first resolved entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageTemplate 
{	
	public string key;
	public  StringTemplate text;
	protected static Dictionary<string,MessageTemplate> msData = new Dictionary<string, MessageTemplate>();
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
			MessageTemplate t = new MessageTemplate();			
			t.key = array[0];
			// Empty entries are skipped, so "a,,b" yields two entries.
			string[] stringTemplateKeys = array[1].Split(new char[]{','});
			for(int k=0;k<stringTemplateKeys.Length;++k)
			{
				if(stringTemplateKeys[k] != "")
				{
					// StringTemplate.Tem returns null for an unknown key, and that null is still
					// added.
					t.textList.Add(StringTemplate.Tem(stringTemplateKeys[k]));
				}

			}
			// With no entries, text stays null.
			if(t.textList.Count > 0)
			{
				t.text = t.textList[0];
			}
			msData.Add(t.key,t);
		}
	}

	/// <summary>
	/// Initialized per instance, so each parsed row starts with its own empty list.
	/// </summary>
	public List<StringTemplate> textList = new List<StringTemplate>();

	public static List<MessageTemplate> Lis(params object[] keys)
	{
		Serialize();
		string str = "";
		foreach(object k in keys)
		{
			str += k + ":";
		}
		List<MessageTemplate> list = new List<MessageTemplate>();
		foreach(KeyValuePair<string,MessageTemplate> kv in msData)
		{
			if((kv.Key + ":").StartsWith(str))
			{
				list.Add(kv.Value);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the shared dictionary itself, so changes made through it affect every later lookup
	/// until the next reparse.
	/// </summary>
	public static Dictionary<string,MessageTemplate> Dic()
	{
		Serialize();
		return msData;
	}
		
	public static MessageTemplate Tem(params object[] keys)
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
		MessageTemplate ins;
		if(msData.TryGetValue(k,out ins))
		{
			return ins;
		}
		return null;
	}
}
