/*
 * Loads a field's ID and localized name and description from a JSON TextAsset in Resources.
 * Deserialize reads ID, then scans the Text array for the first entry whose Language equals
 * Loc.Language.
 */
using UnityEngine;

public class Field
{
    private string _fileName;

    public Field()
    {
    }

    public string ID
    {
        get;
        private set;
    }

    public string DisplayName
    {
        get;
        private set;
    }

    public string Description
    {
        get;
        private set;
    }

    public void Deserialize(string fileName)
    {
        _fileName = fileName;

        TextAsset fieldAsset = Resources.Load(_fileName) as TextAsset;
        JSONObject fieldJson = new JSONObject(fieldAsset.text);
        string s = string.Empty;
        fieldJson.GetField(ref s, "ID");
        ID = s;
        JSONObject textsJson = fieldJson.GetField("Text");
        for (int i = 0; i < textsJson.list.Count; ++i)
        {
            JSONObject textJson = textsJson.list[i];
            textJson.GetField(ref s, "Language");
            // If no entry matches, DisplayName and Description stay null; the shared s is
            // overwritten by each read.
            if (s == Loc.Language)
            {
                textJson.GetField(ref s, "Name");
                DisplayName = s;
                textJson.GetField(ref s, "Description");
                Description = s;
                break;
            }
        }
    }
}
