/*
 * Starts loading the "Main" scene in the background with activation held back, while TextLoading
 * animates dots on lText. If PlayerPrefs holds a "sync" record with a login and pass, those are
 * posted to the server to fetch a number. When that number is newer than the stored one, or none
 * is stored, each save slot is downloaded into PlayerPrefs and the record is rewritten. The
 * `loading` flag links the two coroutines: the scene activates only after it is cleared.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Loading : MonoBehaviour
{
	public TextMesh lText;
	public string[] saves;
	private AsyncOperation async;
	private string[] syncLog;
	private string server;
	private bool loading;
	public Loading()
	{
		server = "https://game-server.example/simulator/sync/";
	}
	public virtual System.Collections.IEnumerator Start()
	{
		async = SceneManager.LoadSceneAsync("Main");
		async.allowSceneActivation = false;
		WWWForm syncData = new WWWForm();
		StartCoroutine(TextLoading());
		if (PlayerPrefs.HasKey("sync"))
		{
			// The record is "log;pass;number;extra". At least four parts are required, and the
			// fourth is written back unchanged.
			syncLog = PlayerPrefs.GetString("sync").Split(';');
			if (syncLog.Length > 3 && syncLog[0] != string.Empty && syncLog[1] != string.Empty)
			{
				loading = true;
				string url = null;
				syncData.AddField("log", syncLog[0]);
				syncData.AddField("pass", syncLog[1]);
				url = Uri.EscapeUriString(server + "getNum.php");
				// The random value makes every request URL differ.
				url += "?p=1&t=" + UnityEngine.Random.value;
				Debug.Log(url);
				WWW www = new WWW(url, syncData);
				yield return www;
				if (string.IsNullOrEmpty(www.error))
				{
					// An empty stored number counts as never synced and forces a download. For
					// example, server "12" against stored "9" downloads, while stored "12" skips.
					if (CheckCode(www.text) && (CheckCode(syncLog[2]) || syncLog[2] == string.Empty))
						if (syncLog[2].Length > 0 && Int32.Parse(www.text) > Int32.Parse(syncLog[2]) || syncLog[2] == string.Empty)
						{
							Debug.Log("load");
							syncLog[2] = www.text;
							int i = 0;
							while (i < saves.Length)
							{
								// Slot i is served by get{i+1}.php, so saves[0] comes from
								// get1.php.
								url = Uri.EscapeUriString(string.Format(server + "get{0}.php", i + 1));
								url += "?p=1&t=" + UnityEngine.Random.value;
								www = new WWW(url, syncData);
								yield return www;
								// A failed or empty reply leaves that slot's existing PlayerPrefs
								// value untouched.
								if (string.IsNullOrEmpty(www.error) && www.text != "logerror" && www.text.Length > 0)
								{
									PlayerPrefs.SetString(saves[i], www.text);
									Debug.Log("Loaded " + saves[i] + ":\n" + www.text);
								}
								i++;
							}
						}
					PlayerPrefs.SetString("sync", syncLog[0] + ";" + syncLog[1] + ";" + syncLog[2] + ";" + syncLog[3]);
				}
				// This is reached even when the first request fails, so the scene is never blocked
				// forever.
				loading = false;
			}
		}
	}

	public virtual bool CheckCode(string v)
	{
		// Accepts only 1–6 character strings that parse as Int32 and are not "logerror". For
		// example, "123456" passes and "1234567" fails.
		bool a = v != "logerror";

		if (a)
		{
			a = v.Length < 7;
		}

		if (a)
		{
			a = v.Length > 0;
		}

		if (a)
		{
			a = Int32.TryParse(v, out _);
		}

		return a;
	}

	public virtual System.Collections.IEnumerator TextLoading()
	{
		int i = 0;
		int loop = 0;
		lText.text = Localization.GetText(366);
		// Each cycle adds four dots at 0.03 s each. Activation needs loop > 3, so it waits at
		// least 16 dots, about 0.48 s. Once activation is set, i stays 4 and the loop ends.
		while (i < 4)
		{
			lText.text += ".";
			i++;
			if (i > 3)
			{
				loop++;
				if (async != null && loop > 3 && !loading) async.allowSceneActivation = true;
				else
				{
					lText.text = Localization.GetText(366);
					i = 0;
				}
			}

			yield return new WaitForSeconds(0.03f);
		}
	}
}
