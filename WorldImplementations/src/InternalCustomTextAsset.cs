/*
 * Holds a text asset's text, name and optional bytes, either built from a plain string (bytes stay
 * null) or copied from a Unity TextAsset; ToString returns the text.
 */
using UnityEngine;

public class InternalCustomTextAsset
{
    public byte[] bytes { get; set; }
    public string text { get; set; }
    public string name { get; set; }

    public InternalCustomTextAsset(string text, string name = "customTextAsset")
    {
        this.text = text;
        this.name = name;
    }

    public InternalCustomTextAsset(TextAsset asset)
    {
        this.text = asset.text;
        this.bytes = asset.bytes;
        this.name = asset.name;
    }

    public override string ToString()
    {
        return this.text;
    }
}
