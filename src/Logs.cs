/*
 * Listens to Unity log messages and collects distinct exceptions into the preallocated errors
 * array. After a short delay it sends a single report containing the app version, the
 * quote-stripped errors, Cont's save data as JSON and the language name. The server's reply
 * "id;flag;answer" decides whether Cont shows a dialog offering to add comments or view a
 * developer answer, or whether ResetBug runs instead. While addComments is set, OnGUI draws the
 * comment field that SendComments posts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Error
{
	public string name;
	public string stack;
}
[Serializable]
public class MainError
{
	public string version;
	public Error[] errors;
}
[Serializable]
public class Logs : MonoBehaviour
{
	[NonSerialized]
	public static bool gameError;
	[NonSerialized]
	public static Logs use;
	public bool editorLog;
	public Error[] errors;
	private int cError;
	public Cont c;
	private bool reported;
	private string server;
	private bool addComments;
	private string comments;
	private ChildEvent[] buttons;
	private string errorReport;
	private int reportID;
	private bool ignorebug;
	private string devanswer;
	public Logs()
	{
		server = "http://game-server.example/simulator/report/";
		comments = string.Empty;
	}

	public virtual void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
		use = this;
	}

	public virtual void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	public virtual void HandleLog(string logString, string stackTrace, LogType logType)
	{
		// Only exceptions that carry a stack trace count, and only before a report is sent. In the
		// editor they count only when editorLog is set.
		if (logType == LogType.Exception && stackTrace != string.Empty && !reported) if (!Application.isEditor || editorLog) {
				bool a;
				a = false;
				gameError = true;
				if (c == null) c = Cont.use;
				// Entries must already exist, since their fields are overwritten. A duplicate is
				// matched against the first cError entries by both message and stack. Once the
				// array is full, further errors are dropped.
				if (cError < errors.Length) {
					int b;
					b = 0;
					for (; b < errors.Length && b < cError; b++) if (errors[b].name == logString && errors[b].stack == stackTrace) a = true;
					if (!a) {
						errors[cError].name = logString;
						errors[cError].stack = stackTrace;
						cError++;
					}
				}
				// The 0.3 s wait lets several exceptions gather. BugReport sets reported before
				// its first yield, so only the first waiting coroutine launches it.
				StartCoroutine(RunBugReport());
			}
	}

	public virtual IEnumerator RunBugReport()
	{
		yield return new WaitForSeconds(0.3f);
		if (!reported) StartCoroutine(BugReport());
	}

	public virtual IEnumerator BugReport()
	{
		reported = true;
		Debug.Log("BugReport");
		string saves = null;
		MainError reportErrors = new MainError();
		reportErrors.version = Application.version;
		// Only the cError filled entries are sent.
		reportErrors.errors = new Error[cError];
		int i = 0;
		while (i < cError) {
			errors[i].name = DeleteCh(errors[i].name);
			errors[i].stack = DeleteCh(errors[i].stack);
			reportErrors.errors[i] = errors[i];
			i++;
		}
		if (c != null) saves = JsonUtility.ToJson(c.data);
		errorReport = JsonUtility.ToJson(reportErrors);
		Debug.Log(errorReport);
		string url = string.Format(server + "reg.php?log={0}&save={1}&l={2}", WWW.EscapeURL(errorReport), WWW.EscapeURL(saves), WWW.EscapeURL(Localization.use.saveName));
		WWW www = new WWW(url);
		yield return www;
		if (c != null) {
			Debug.Log(www.text);
			buttons = new ChildEvent[2];
			buttons[0] = c.CreateButton(string.Empty, 0, string.Empty, 0);
			buttons[1] = c.CreateButton(string.Empty, 92, "Quit", 0);
			c.bigOptionButton = true;
			c.blockButton = true;
			// The reply needs at least three ';' parts. An empty third part offers comments, and
			// otherwise it holds the developer answer.
			if (string.IsNullOrEmpty(www.error) && www.text != "reporterror") {
				string[] t = www.text.Split(';');
				if (t[0].Length > 0) reportID = Convert.ToInt32(t[0]);
				ignorebug = t[1] == "ignorebug";
				if (t[2] == string.Empty) {
					buttons[0].nameNum = 0;
					buttons[0].name = Localization.GetText(300) + c.Space() + Localization.GetText(305);
					buttons[0].message = "AddComments";
				}
				else {
					devanswer = t[2];
					buttons[0].message = "OpenDevCom";
					buttons[0].nameNum = 306;
				}
			}
			else buttons[0].nameNum = 301;
			// A server "ignorebug" flag skips the dialog and clears the error state.
			if (!ignorebug) {
				c.EventStart(15);
				c.SetOption(buttons);
			}
			else ResetBug();
		}
	}

	public virtual string DeleteCh(string v)
	{
		string a = null;
		int c;
		c = 0;
		while (c < v.Length) {
			// Removes ' and " characters, so a'b"c becomes abc. Empty input yields null.
			if (v[c] != '\'' && v[c] != '"') a += v[c];
			c++;
		}
		return a;
	}

	public virtual void AddComments()
	{
		// Turns on the OnGUI text field and repurposes the first button to send comments.
		addComments = true;
		c.SetEventOption(8, false);
		buttons[0].nameNum = 302;
		c.helpText[1] = Localization.GetText(311) + reportID + "\n" + Localization.GetText(304);
		buttons[0].message = "SendComments";
		c.SetOption(buttons);
	}

	public virtual IEnumerator SendComments()
	{
		// Comments of zero or one character are ignored. The button shows 299 while sending, then
		// 303 on success or 301 on failure.
		if (comments.Length > 1) {
			string url = string.Format(server + "addComments.php?id={0}&comments={1}", reportID, WWW.EscapeURL(comments));
			buttons[0].nameNum = 299;
			buttons[0].message = string.Empty;
			c.SetOption(buttons);
			WWW www = new WWW(url);
			yield return www;
			buttons[0].nameNum = !(string.IsNullOrEmpty(www.error) && www.text != "commentserror") ? 301 : 303;
			c.SetOption(buttons);
		}
	}

	public virtual void OpenDevCom()
	{
		AddComments();
		c.SetEventOption(8, false);
		c.helpText[1] = Localization.GetText(311) + reportID + "\n" + Localization.GetText(308) + "\n" + devanswer;
		c.SetOption(buttons);
	}

	public virtual void ResetBug()
	{
		Debug.Log("ResetBug");
		gameError = false;
		addComments = false;
		ignorebug = false;
	}

	public virtual void OnGUI()
	{
		if (addComments)
			if (c != null) {
				c.skin.textField.fontSize = (int)(23 * Cont.guiX / 100);
				GUI.skin = c.skin;
				GUI.depth = -1;
				// The field is centred, 3×guiX wide and guiX high, and limited to 240 characters.
				// Its font also scales with guiX.
				comments = GUI.TextField(new Rect(Screen.width/2 - Cont.guiX * 1.5f, Screen.height/2 - Cont.guiX * 0.25f, Cont.guiX * 3, Cont.guiX), comments, 240);
			}
	}
}
