/*
 * An event screen. Start localizes name and text when their numbers are set, writes them to Cont's
 * help text, and applies the window, button and texture settings. It then either shows the answers
 * or applies the first one at once.
 */
using System;
using UnityEngine;

[Serializable]
public class MainEvent : ClassWithNameNum
{
	public string text;

	public int textNum;

	public bool textNewLine;

	public Texture tex;

	public int windowSize;

	public bool backButton;

	public bool bigButton;

	public bool autoAnswer;

	public bool blockButton;

	public ChildEvent[] answer;

	public virtual void Start()
	{
		if (nameNum != 0)
		{
			name = Localization.GetText(nameNum);
		}
		Cont.use.helpText[0] = name;
		if (textNum != 0)
		{
			text = Localization.GetText(textNum);
		}
		// With textNewLine, the {0} placeholder in text becomes a line break.
		Cont.use.helpText[1] = ((!textNewLine) ? text : string.Format(text, "\n"));
		if (windowSize > 0)
		{
			Cont.use.SetEventOption(windowSize, backButton);
		}
		Cont.use.blockButton = blockButton;
		Cont.use.SetTex(tex);
		if (answer.Length > 0)
		{
			if (!autoAnswer)
			{
				Cont.use.SetOption(answer);
				Cont.use.bigOptionButton = bigButton;
			}
			else
			{
				EventsCont.use.ChildEventStart(answer[0]);
			}
		}
	}
}
