/*
 * Shows the gameplay info panel at start unless a saved preference says not to, and flags the
 * tagged game controller while it is open; the close button hides the panel, shows the root window
 * and clears that flag.
 */
using System;
using UnityEngine;

public class BBGamePlayInfoController : MonoBehaviour {

	public GameObject rootWindow;
	public GameObject paneShowInfoWindow;
	// Use this for initialization
	void Start () {
		// GetInt returns 0 for a key never saved, so the panel is shown on a first run.
		if(PlayerPrefs.GetInt("dontShowGamePlayInfo")==0) {
			GameObject.FindGameObjectWithTag("GameController").GetComponent<BBGameController>().isShowingGamePlayInfo=true;
		}
		else {
			paneShowInfoWindow.gameObject.SetActive(false);
		}
		Debug.Log("dontShowGamePlayInfo : "+PlayerPrefs.GetInt("dontShowGamePlayInfo"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void gorButtonClickFromGamePlayInfo(GameObject _go) {
		// Clicks from objects whose names lack CLOSE_GAME_INFO are ignored.
		if(_go.name.Contains("CLOSE_GAME_INFO")) {
			paneShowInfoWindow.SetActive(false);
			rootWindow.SetActive(true);
			GameObject.FindGameObjectWithTag("GameController").GetComponent<BBGameController>().isShowingGamePlayInfo=false;
		}
	}
}
