/*
 * Loads each config table's text from Resources and hands it to the template classes. It picks the
 * Chinese string table when the language name, optionally passed through onLanguageConvert, is
 * "chinese". Initialize does its work once, until Reset clears the flag and runs it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfigManager
{
	/// <summary>
	/// Optional hook that rewrites the language name before the string table is chosen.
	/// </summary>
	public static Func<string,string> onLanguageConvert = null;

	private ConfigManager()
	{
	}

	private static string GetConfigText(string name)
	{	
		// Reads the TextAsset's text and then unloads the asset; the returned string stays usable.
		TextAsset asset = Resources.Load<TextAsset>(name);
		string text = asset.text;
		Resources.UnloadAsset(asset);
		return text;
	}

	public static void Reset()
	{
		sInitialized = false;
		ConfigManager.Initialize();
	}

	private static bool sInitialized = false;
	public static void Initialize()
	{
		if(sInitialized)
		{
			return;
		}
		sInitialized = true;

		string lan = MTUtils.GetLanguage();
		if(onLanguageConvert != null)
		{
			lan = onLanguageConvert(lan);
		}
	
		ItemTemplate.SetSerializeCsv( GetConfigText("ItemTemplate"));
		LevelTemplate.SetSerializeCsv( GetConfigText("LevelTemplate"));
		MessageTemplate.SetSerializeCsv( GetConfigText("MessageTemplate"));
		RealLevelTemplate.SetSerializeCsv( GetConfigText("RealLevelTemplate"));
		SoundTemplate.SetSerializeCsv( GetConfigText("SoundTemplate"));
		if(lan == "chinese")
		{
			StringTemplate.SetSerializeCsv( GetConfigText("StringTemplate_Chinese"));
		}
		else
		{
			StringTemplate.SetSerializeCsv( GetConfigText("StringTemplate"));
		}
	}

}
