/*
 * Keeps one persistent instance that loads a language text resource split into lines and serves
 * those lines by 1-based number through static methods. The language comes from the saved "lang"
 * pref, else from matching the system language against each entry, else the first entry.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class Language
{
	public string name;
	public SystemLanguage[] langs;
	public Font font;
	public float fontCoof;
}
[Serializable]
public class Localization : MonoBehaviour
{
	public Language[] langs;
	[NonSerialized]
	public static Localization use;
	public string folder;
	public string saveName;
	public int cLang;
	private string[] text;
	private TextAsset currentFile;
	public Localization()
	{
		folder = "Language";
	}

	public virtual void Awake()
	{
		// The first instance survives scene loads, and later duplicates destroy themselves.
		if (use == null)
		{
			DontDestroyOnLoad(gameObject);
			use = this;
			ResetPath();
		}
		else
			Destroy(gameObject);
	}

	public virtual void ResetPath()
	{
		saveName = PlayerPrefs.GetString("lang");
		int i;
		if (saveName == string.Empty)
		{
			i = 0;
			while (i < langs.Length)
			{
				// The break leaves only this foreach, so a later entry listing the same system
				// language overrides an earlier one.
				foreach (SystemLanguage l in langs[i].langs)
					if (Application.systemLanguage == l)
					{
						saveName = langs[i].name;
						cLang = i;
						break;
					}

				// When nothing matches, cLang keeps its previous value.
				if (i + 1 == langs.Length && saveName == string.Empty) saveName = langs[0].name;
				i++;
			}
		}
		else
		{
			i = 0;
			while (i < langs.Length)
			{
				if (langs[i].name == saveName)
				{
					cLang = i;
					break;
				}

				i++;
			}
		}

		currentFile = ((TextAsset) Resources.Load(folder + "/" + saveName));
		text = currentFile.text.Split('\n');
	}

	public static string GetText(int v)
	{
		// A missing instance or an out-of-range number gives an empty string. For example,
		// GetText(1) is the first line and GetText(0) is empty.
		return (use != null ? (v > 0 && v <= use.text.Length ? use.text[v - 1] : string.Empty) : string.Empty);
	}

	public static string[] GetArray(int v, string s)
	{
		// Splits on the first character of s only.
		return use.text[v - 1].Split(s[0]);
	}
}
