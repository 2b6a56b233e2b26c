/*
 * On start, fetches the active tournament code from the server and records in PlayerPrefs whether
 * the tournament is open. It then starts the quarter or finals controller on the same object by
 * SendMessage, and it also forwards tab openings as update_Content messages.
 */
using UnityEngine;
using System.Collections;

public class BBTorneoController : MonoBehaviour {

	public GameObject allWindowsRoot;

	public string group_A_playerTable = "torneo_a_players";
	public string group_B_playerTable = "torneo_b_players";

	[HideInInspector]
	public string URL_get_complete_book_table_list = "http://www.tournament-server.example/showjumpingtwo/get_complete_book_table_list.php";
	[HideInInspector]
	public string URL_prenotate_eliminatorie = "http://www.tournament-server.example/showjumpingtwo/prenotate_eliminatorie.php";
	[HideInInspector]
	public string URL_check_prenotate_eliminatorie = "http://www.tournament-server.example/showjumpingtwo/check_prenotate_eliminatorie.php";
	[HideInInspector]
	public string URL_set_group_races = "http://www.tournament-server.example/showjumpingtwo/set_group_races.php";
	[HideInInspector]
	public string URL_chech_number_of_record_in_table = "http://www.tournament-server.example/showjumpingtwo/chech_number_of_record_in_table.php";
	[HideInInspector]
	public string URL_get_eliminatorie_list = "http://www.tournament-server.example/showjumpingtwo/get_eliminatorie_list.php";

	private string URL_get_main_torneo_active_code = "http://www.tournament-server.example/showjumpingtwo/get_main_torneo_active_code.php";
	private string torneo_main_controllerTable = "torneo_main_controller";

	// 6: quarter round done, finals on; 7: tournament over
	IEnumerator Start () 
	{
		WWWForm form = new WWWForm();
		form.AddField("mytable", torneo_main_controllerTable);

		// Start is a coroutine, so the yield waits for the request, which posts the table name as
		// mytable.
		WWW www = new WWW(URL_get_main_torneo_active_code, form);
		yield return www;

		if (!string.IsNullOrEmpty(www.error)) 
		{
			Debug.Log("[BBTorneoController][Start][WWW ERROR] : " + www.error);
			// On a request error neither round controller is started.
			yield break;
		}

		Debug.Log("[BBTorneoController][Start][SUCCESS] torneo_active_code : " + www.text);
		int activeCode = 0;
		// Unparsable text leaves activeCode at 0, which counts as open and starts the quarter
		// round.
		int.TryParse(www.text.Trim(), out activeCode);

		if(activeCode == 7)
			PlayerPrefs.SetInt("isTorneoOPEN", 0);
		else
			PlayerPrefs.SetInt("isTorneoOPEN", 1);

		if(activeCode >= 6)
			gameObject.SendMessage("gotExecuteFinalControllerStart");
		else
			gameObject.SendMessage("gotExecuteQuaterControllerStart");
	}

	public void gotTABActivation(GameObject currentWindowRoot, GameObject currentTAB)
	{
		// Example: opening GROUP_LIST sends update_ContentGROUP_LIST, and a tab without a handler
		// is ignored.
		gameObject.SendMessage("update_Content" + currentTAB.name, SendMessageOptions.DontRequireReceiver);
	}
}
