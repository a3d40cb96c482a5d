// Stand-in for the Android native dialog plug-in: the dialog on screen waits for the host to answer it.
using System;

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog
{
	/// <summary>The dialog on screen, if any.</summary>
	public static AndroidDialog Open;
	public static int created;
	public string title, message;
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		created++;
		return Open = new AndroidDialog { title = title, message = message };
	}

	public void Answer(AndroidDialogResult result)
	{
		Open = null;
		if (ActionComplete != null)
			ActionComplete(result);
	}
}
