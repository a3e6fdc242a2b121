/*
 * Holds a character's chosen piece and colour names read from JSON and turns them into resource
 * file names. Deserialize reads each field by key, then appends ".prefab" to non-empty piece names
 * and ".png" to non-empty colour names. Avatar.CreateAvatar passes the piece names straight to
 * AddAvatarItem.
 */
using UnityEngine;


public class AvatarSettings
{
    public string body, head, hair, hat, shirt, pants, shoes;
    public string skinColor, hairColor, eyesColor;

	public void Deserialize(JSONObject json)
	{
		json.GetField(ref body, "Body");
		json.GetField(ref head, "Head");
		json.GetField(ref hair, "Hair");
		json.GetField(ref hat, "Hat");
		json.GetField(ref shirt, "Shirt");
		json.GetField(ref pants, "Pants");
		json.GetField(ref shoes, "Shoes");
		json.GetField(ref skinColor, "SkinColor");
		json.GetField(ref hairColor, "HairColor");
		json.GetField(ref eyesColor, "EyesColor");

        // Empty entries get no suffix, so AddAvatarItem skips them; "pablo.head" becomes
        // "pablo.head.prefab".
        if (!string.IsNullOrEmpty(body))
            body += ".prefab";
        if (!string.IsNullOrEmpty(head))
            head += ".prefab";
        if (!string.IsNullOrEmpty(hair))
            hair += ".prefab";
        if (!string.IsNullOrEmpty(hat))
            hat += ".prefab";
        if (!string.IsNullOrEmpty(shirt))
            shirt += ".prefab";
        if (!string.IsNullOrEmpty(pants))
            pants += ".prefab";
        if (!string.IsNullOrEmpty(shoes))
            shoes += ".prefab";

        if (!string.IsNullOrEmpty(skinColor))
            skinColor += ".png";
        if (!string.IsNullOrEmpty(hairColor))
            hairColor += ".png";
        if (!string.IsNullOrEmpty(eyesColor))
            eyesColor += ".png";
    }
}
