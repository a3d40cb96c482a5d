/*
 * Lazily creates one persistent object that, while activated, listens for Escape (the Android back
 * key in Unity) and shows a yes/no dialog, quitting the application only on YES.
 */
using UnityEngine;

public class AndroidQuitDialog : MonoBehaviour
{
	public bool activated;
	private static AndroidQuitDialog _instance;

	public bool showing = false;

	/// <summary>
	/// The first call builds the carrier object and marks it DontDestroyOnLoad so the listener
	/// survives scene changes; later calls only flip activated.
	/// </summary>
	public static void SetActive( bool on )
	{
		if( _instance == null )
		{
			GameObject obj = new GameObject();
			obj.name = "Android ESC";
			DontDestroyOnLoad( obj );

			_instance = obj.AddComponent<AndroidQuitDialog>();
		}

		_instance.activated = on;
	}

	void Update()
	{
		if( activated && showing == false )
		{
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				// Set before the dialog opens so further Escape presses don't stack dialogs;
				// onDiagClose clears it for any result.
				showing = true;
				AndroidDialog dlg = AndroidDialog.Create( "QuitGame" , "Are you sure you want to quit?" , "Yes" , "No" );
				dlg.ActionComplete += onDiagClose;
			}
		}
	}

	void onDiagClose( AndroidDialogResult e  )
	{
		switch( e )
		{
		case AndroidDialogResult.YES:
			Application.Quit();
			break;
		case AndroidDialogResult.NO:
			break;
		}

		showing = false;
	}
}
