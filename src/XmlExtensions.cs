/*
 * Reads typed XML attribute values with a fallback, and picks localized child text by language.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public static class XmlExtensions {
    public static string GetAttributeString(this XmlNode node, string name, string defaultValue="") {
        XmlAttribute att = node.Attributes[name];
        // The fallback is used only when the attribute is absent; an empty value comes back as
        // empty.
        return att == null ? defaultValue : att.Value;
    }
    
    public static int GetAttributeInt(this XmlNode node, string name, int defaultValue=0) {
        XmlAttribute att = node.Attributes[name];
        int result;
        if(att != null && int.TryParse(att.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) {
            return result;
        }
        
        return defaultValue;
    }
    
    public static bool GetAttributeBool(this XmlNode node, string name, bool defaultValue=false) {
        XmlAttribute att = node.Attributes[name];
        bool result;
        // bool.TryParse takes "true" or "false" in any case; "1" or "yes" gives the default.
        if(att != null && bool.TryParse(att.Value, out result)) {
            return result;
        }
        
        return defaultValue;
    }
    
    public static float GetAttributeFloat(this XmlNode node, string name, float defaultValue=0.0f) {
        XmlAttribute att = node.Attributes[name];
        float result;
        // The invariant culture keeps "1.5" readable whatever the device locale; "1,5" fails and
        // gives the default.
        if(att != null && float.TryParse(att.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
            return result;
        }
        
        return defaultValue;
    }

    /// <summary>
    /// Among children matching the XPath name, keeps the English text as fallback and the text
    /// whose Language equals the system language name, such as "French"; later duplicates win. A
    /// French device gets French, a German one English, and with neither present the result is
    /// empty.
    /// </summary>
    public static string GetLocalizedText(this XmlNode node, string name) {
        string systemLanguage = Application.systemLanguage.ToString();
        XmlNodeList childNodes = node.SelectNodes(name);
        string macroLanguageText = string.Empty;
        string defaultText = string.Empty;
        foreach (XmlNode childNode in childNodes) {
            string language = childNode.GetAttributeString("Language", string.Empty);
            if (language == "English") defaultText = childNode.InnerText;
            if (language == systemLanguage) macroLanguageText = childNode.InnerText;
        }
        return string.IsNullOrEmpty(macroLanguageText) ? defaultText : macroLanguageText;
    }
}
