using UnityEngine;

/// <summary>
/// Represents a team of kids.
/// </summary>
public class Team
{
	public string _fileName;
	internal DlcPack _pack;

	/// <summary>
	/// The unique ID of the team.
	/// </summary>
	public string ID { get; private set; }

	/// <summary>
	/// The full display name of the team.
	/// </summary>
	public string DisplayName { get; private set; }

	/// <summary>
	/// The abbreviated display name of the team.
	/// </summary>
	public string ShortName { get; private set; }

	public bool IsLicensed { get; private set; }

	/// <summary>
	/// Path to team thumbnail. 
	/// </summary>
	public string Thumbnail
	{
		// Builds "<pack path>/<fileName>_small.png". The other image paths differ only in their
		// suffix.
		get { return _pack.Path + "/" + _fileName + "_small.png"; }
	}

	/// <summary>
	/// Path to team logo.
	/// </summary>
	public string Logo
	{
		get { return _pack.Path + "/" + _fileName + "_large.png"; }
	}

	/// <summary>
	/// Path to team shirt.
	/// </summary>
	public string Shirt
	{
		get { return _pack.Path + "/" + _fileName + "_tshirt.png"; }
	}

	/// <summary>
	/// Path to team hat.
	/// </summary>
	public string Hat
	{
		get { return _pack.Path + "/" + _fileName + "_hat.png"; }
	}

	internal Color FillColor {get; private set;}
	internal Color OutlineColor {get; private set;}
	internal Color DropColor {get; private set;}

	/// <summary>
	/// Expects a three-element array of 0–255 channels. For example, [255, 128, 0] gives (1, 0.502,
	/// 0) with alpha 1. Anything else gives black.
	/// </summary>
	private Color ReadColor(JSONObject json)
	{
		if(json == null || !json.IsArray)
		{
			return Color.black;
		}

		if(json.list.Count != 3)
		{
			return Color.black;
		}

		return new Color(json.list[0].f / 255.0f, json.list[1].f / 255.0f, json.list[2].f / 255.0f);
	}

	internal void Deserialize(DlcPack pack, string fileName)
	{
		// Set before the try, so the image paths still resolve when the JSON fails to load.
		_fileName = fileName;
		_pack = pack;

		// A failure is logged, not thrown, and leaves the remaining properties at their defaults.
		try
		{
			var txt = AssetLoader.Load<TextAsset>(pack.Bundle, pack.Path + "/" + _fileName + ".json.txt");
			var json = new JSONObject(txt.text);

			string id = string.Empty;
			json.GetField(ref id, "ID");
			ID = id;
			
			json.GetField(ref id, "Name");
			DisplayName = id;

			json.GetField(ref id, "ShortName");
			ShortName = id;

			bool b = false;
			json.GetField(ref b, "IsLicensed");
			IsLicensed = b;
			
			FillColor = ReadColor(json.GetField("FillColor"));
			OutlineColor = ReadColor(json.GetField("OutlineColor"));
			DropColor = ReadColor(json.GetField("DropColor"));
		}
		catch(System.Exception e)
		{
			Debug.Log("Failed to load team '" + fileName + "': " + e.Message);
		}
	}
}
