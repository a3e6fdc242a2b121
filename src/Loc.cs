/*
 * Translates text tokens using a JSON file from the Translations folder in StreamingAssets, loaded
 * the first time Get or Language is used. English.txt is read first. If the system language
 * differs and its file loads, that language's dictionary replaces the English one completely.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class Loc
{	
	const string defaultLanguage = "English";
	
	static Dictionary<string, string> translations;
	static string language;

	public static string Language
	{
		get
		{
			if(translations == null)
				Init();

			return language;
		}

		private set
		{
			language = value;
		}
	}

	public static string Get(string token)
	{
		if(translations == null)
			Init();

		string output;
		// An unknown token comes back unchanged, so untranslated text still shows its key.
		if(translations.TryGetValue(token, out output))
		{
			return output;
		}

		return token;		
	}

	static void Init()
	{
		string path = Path.Combine(Application.streamingAssetsPath, "Translations");
		string fileName = Path.Combine(path, "English.txt");

		Load(fileName);

		Language = defaultLanguage;

		string systemLanguage = Application.systemLanguage.ToString();
		if(systemLanguage != defaultLanguage)
		{
			fileName = Path.Combine(path, systemLanguage + ".txt");
			if(Load(fileName))
			{
				Language = systemLanguage;
			}
		}
	}

	/// <summary>
	/// Returns false when the file is empty or any exception occurs. On success the translations
	/// dictionary is rebuilt from each entry's id and text fields.
	/// </summary>
	static bool Load(string fileName)
	{
		string fileContents = string.Empty;

		try
		{
			WWW www = new WWW(fileName);
			while(!www.isDone)
			{}

			fileContents = www.text;

			if(string.IsNullOrEmpty(fileContents))
			{
				return false;
			}

			translations = new Dictionary<string, string>();

			JSONObject json = new JSONObject(fileContents);
			JSONObject lines = json.GetField("translations");
			foreach(JSONObject line in lines.list)
			{
				JSONObject id = line.GetField("id");
				JSONObject text = line.GetField("text");

				translations[id.str] = text.str;
			}
		}
		catch(System.Exception ex)
		{
			Debug.LogException(ex);
			return false;
		}

		return true;
	}
}
