/*
 * Manages the Play Game Services panel through the Prime31 plugin. While enabled it listens to
 * GPGManager authentication events to show or hide the login button; Start waits two seconds,
 * tries a silent sign-in and falls back to the interactive one. The show methods open the
 * leaderboards, achievements or share dialog when signed in, and otherwise show a not-logged label
 * for six seconds, after which hideLabel restores the hidden objects.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class BBGPlayGameControl : MonoBehaviourGUI {
    public GameObject labedLoggedGPlay;
    public GameObject GPlayObjToHide;
    public GameObject menuGridToHide;
    public GameObject mainMenuWindow;
	
	public UILabel[] labelGrado;
	
	public GameObject buttonGPlayLogin;
	

	
	void OnEnable()
	{
		// Subscriptions are paired with the removals in OnDisable, so a disabled panel gets no
		// callbacks and handlers are not added twice on re-enable.
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
	}
	
	
	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	}
	
	void authenticationSucceededEvent( string param )
	{
		Debug.Log( "authenticationSucceededEvent: " + param );
		buttonGPlayLogin.SetActive(false);
		
	}	
	
	
	void authenticationFailedEvent( string error )
	{
		Debug.Log( "authenticationFailedEvent: " + error );	
		buttonGPlayLogin.SetActive(true);
	}
	
	
	void hideLabel()
	{
		labedLoggedGPlay.SetActive(false);
		GPlayObjToHide.SetActive(true);
		menuGridToHide.SetActive(true);
	}
	
	 IEnumerator Start()
    {
		
		yield return new WaitForSeconds (2f);
		
		
		
        PlayGameServices.enableDebugLog( true );

        PlayGameServices.attemptSilentAuthentication();
		
		// Yielding a value that is not a yield instruction resumes the coroutine on the next
		// frame, before the sign-in state is read.
		yield return PlayGameServices.isSignedIn();
		bool isAut = PlayGameServices.isSignedIn();
		
		if( isAut == false )
		{
			PlayGameServices.authenticate(); 
		}
		
		Debug.Log("PlayGameServices.isSignedIn : " + isAut);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void showRanking()
	{
		Debug.Log("got showRanking message*********");
		if( PlayGameServices.isSignedIn() )
        {
		    PlayGameServices.showLeaderboards();
		}
		else
		{
			// Shows the label, hides the panel content and menu grid, and schedules hideLabel to
			// undo this after 6 seconds.
			labedLoggedGPlay.SetActive(true);
		    GPlayObjToHide.SetActive(false);
		    menuGridToHide.SetActive(false);
		    Invoke("hideLabel", 6f);
		}
	}
	
	
	
	public void showRisultati()
	{
		Debug.Log("got showRisultati message*********");
		if( PlayGameServices.isSignedIn() )
        {
		    PlayGameServices.showAchievements();
		}
		else
		{
			labedLoggedGPlay.SetActive(true);
		    GPlayObjToHide.SetActive(false);
		    menuGridToHide.SetActive(false);
		    Invoke("hideLabel", 6f);
		}	
	}
	
	
	
	public void showShareDialog()
	{
		bool isSignedIn = PlayGameServices.isSignedIn();
		if( isSignedIn )
        {	
		    PlayGameServices.showShareDialog("Hello let's play Show Jumping!", "http://www.gamestudio.example");
		}
		else
		{
			labedLoggedGPlay.SetActive(true);
		    GPlayObjToHide.SetActive(false);
		    menuGridToHide.SetActive(false);
		    Invoke("hideLabel", 6f);
		}	
	}
	

	
	public void gotLogin()
	{
		PlayGameServices.authenticate();
	}
	
	
	/// <summary>
	/// Undoes the not-logged view at once, as hideLabel does.
	/// </summary>
	public void gotNOTLogin()
	{
		labedLoggedGPlay.SetActive(false);
		GPlayObjToHide.SetActive(true);
		menuGridToHide.SetActive(true);
	}
	
}
