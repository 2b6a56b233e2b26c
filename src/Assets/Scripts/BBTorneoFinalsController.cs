/*
 * Sets up a tournament final between two players. It reads the quarter-final players table from
 * the server and picks two rows as finalists. It books them into the final players table, shows
 * them in the final list UI, and creates the single final race row (code 12) when the race table
 * is still empty. Each coroutine starts the next one, beginning at gotExecuteFinalControllerStart.
 * Finalist details pass from the booking step to race creation through PlayerPrefs keys
 * "playerListFinalsr_F_1_…" and "…_F_2_…". A separate refresh path redraws the final race panel,
 * and a button handler loads the race scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBTorneoFinalsController : MonoBehaviour {

	/// <summary>
	/// Sibling component that supplies most endpoint URLs. It is set only in Awake, so every
	/// coroutine here dereferences it and must start after Awake.
	/// </summary>
	private BBTorneoController _BBTorneoController;
	
	/// <summary>
	/// Server table for final race rows, sent as the "mytable" form field both when reading race
	/// rows and when counting or creating them.
	/// </summary>
	private string finalRacesTable = "torneo_final_races";
	/// <summary>
	/// Server table where the two finalists are booked and from which they are read back for the
	/// list UI.
	/// </summary>
	private string finalPlayersTable = "torneo_final_players";
	
	/// <summary>
	/// The only endpoint held by this class itself, used just to read back the booked finalists;
	/// all other URLs come from _BBTorneoController.
	/// </summary>
	private string URL_getAllFinalPlayerListData = "http://www.tournament-server.example/showjumpingtwo/get_complete_book_table_list.php";
	
	void Awake(){
		// GetComponent returns null when no BBTorneoController sits on the same GameObject, and
		// every later URL lookup would then throw.
		_BBTorneoController = GetComponent<BBTorneoController>();
		
	}
	
	/// <summary>
	/// Entry point of the finals setup; it only starts the chain that begins with the quarter-table
	/// fetch.
	/// </summary>
	void gotExecuteFinalControllerStart(){
		
		setFinalTableList();
	}
	
	/// <summary>
	/// Refreshes the final race panel. Both buttons are disabled first, so after the parse only the
	/// local player's own button can end up enabled.
	/// </summary>
	void update_ContentGROUP_RACES_FINALS(){
		
		setAllButtonDisabledForEliminationRaces();	
		// "F" becomes the group part of scene object names, e.g. "BUTTON_PLAY_RACE" + "_1_" + "F"
		// + "_1".
		StartCoroutine(popolateEliminationRacesUI_Finals("F", finalRacesTable));
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void setFinalTableList(){
		
		StartCoroutine(get_complete_quarter_table_list());
	}
	
	// -- ELIMINATION ROUND ---- NEW 
	
	public void gotButtonClickFrom_WindowFINAL_ROUND_RACES( GameObject _go ){
			
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset "isTorneoOPEN" counts as
		// closed and the click is ignored.
		if( PlayerPrefs.GetInt("isTorneoOPEN" ) == 0) return;
			
		// Static fields survive the scene load below, so these values remain set while the race
		// scene runs.
		BBStaticVariableTorneo.isATorneoRace = true;
		
		// Both final buttons map to the same race code "12" and group "F"; other names leave the
		// previous static values in place.
		switch( _go.name ){
			
			case "BUTTON_PLAY_RACE_1_F_1":
				BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "12";
				BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "F";
			break;
			
			case "BUTTON_PLAY_RACE_1_F_2":
				BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "12";
				BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "F";
			break;	
		}	
	
		// The 2D flag takes precedence. Otherwise level code 1 loads "desert" and 2 loads
		// "village"; any other code loads nothing, though the static race fields are already set.
		if(BBStaticVariable.currentLevelCourseIS_2D){
			
			BBStaticVariable.BBLoadlevel("desert_2d");
			
		} else {
		
			if( BBStaticVariable.currentLevelNAME_Code == 1){
			
				BBStaticVariable.BBLoadlevel("desert");
			}
				
			if( BBStaticVariable.currentLevelNAME_Code == 2){
			
				BBStaticVariable.BBLoadlevel("village");
			}
		}
	}
	
	// function called within the update_ContentGROUP_RACES_FINALS
	void setAllButtonDisabledForEliminationRaces(){
		
		// GameObject.Find returns only active objects. If either button is missing or inactive,
		// this line throws and the refresh stops before any request is sent.
		GameObject.Find ("BUTTON_PLAY_RACE_1_F_1").GetComponent<UIButton> ().isEnabled = false;
		GameObject.Find ("BUTTON_PLAY_RACE_1_F_2").GetComponent<UIButton> ().isEnabled = false;
	}
	
	/// <summary>
	/// Fetches every row of the given race table and passes each long-enough line, split on ':', to
	/// setUIDataForEliminationGroupRACES_Finals.
	/// </summary>
	IEnumerator popolateEliminationRacesUI_Finals(string group, string _table ){

		// The local player's side is reset to "0" before the request. It stays "0" if the request
		// fails or no row names this player; otherwise the row handler sets "1" or "2".
		PlayerPrefs.SetString ("MyEliminationRacesCode_12_POS", "0");
		
		string _url = _BBTorneoController.URL_get_eliminatorie_list;
		
		WWWForm form = new WWWForm();
		form.AddField("mytable", _table);
		
		WWW www = new WWW(_url, form);
		yield return www;
			// On a network error only a log is written, and both buttons stay disabled from the
			// earlier step.
			if (!string.IsNullOrEmpty(www.error)) {
					Debug.Log("***** popolateEliminationRacesUI_Finals ****** ERROR ****** : " + www.error);
			} else{
			
			Debug.Log("***** popolateEliminationRacesUI_Finals ****** SUCCESS ****** : " + www.text + " _table : " + _table);
	
			string receivedData = www.text;
			receivedData = receivedData.Trim();
			Debug.Log("[------------------->>>>>>>>>>BBTorneoFinalsController][popolateEliminationRacesUI_Finals][SUCCESS] TRIMMED : " + receivedData);
			
			string[] strArrRecord = null;
			char[] splitcharrecords = { '\n' };
			
			// Rows are separated by '\n'; Trim only removes outer whitespace, so a '\r' from
			// "\r\n" line endings would remain on every row except the last.
			strArrRecord = receivedData.Split(splitcharrecords);
			
			for (int i = 0; i < strArrRecord.Length; i++) {
				
				Debug.Log("strArrRecord : " + i + " - " + strArrRecord[i] + "  strArrRecord.Length : " + strArrRecord.Length);
				
				// A full row has 12 ':'-separated fields and so at least 11 separators, which
				// exceeds 10 characters; blank lines and short replies are skipped.
				if (strArrRecord[i].Length > 10) {
					
					string recorddata = strArrRecord[i];
					string[] strRecord = null;
					char[] splitchar = { ':' };
					strRecord = recorddata.Split(splitchar);
					// Field 0 is the race code. int.Parse throws on non-numeric text, which ends
					// the coroutine and leaves the remaining rows unprocessed.
					setUIDataForEliminationGroupRACES_Finals(int.Parse(strRecord[0]), group, strRecord);
				}
			}
		}
	}
	
	/// <summary>
	/// Expects at least 12 fields, laid out as the logs below name them: 3/4 names, 5/6 country
	/// resource names, 7/8 unique ids, 10/11 per-player results. Fewer fields throw while logging.
	/// </summary>
	void setUIDataForEliminationGroupRACES_Finals(int __raceCode, string group, string[] data ){
		
		Debug.Log("----------setUIDataForEliminationGroupRACES-----------> DATA __raceCode : " + __raceCode + "  group : " + group);
		Debug.Log("-----0------> DATA race_code : " + data[0]);
		Debug.Log("------1-----> DATA playergroupcode_p_1 : " + data[1]);
		Debug.Log("-----2------> DATA playergroupcode_p_2 : " + data[2]);
		Debug.Log("-----3------> DATA name_1 : " + data[3]);
		Debug.Log("-----4------> DATA name_2 : " + data[4]);
		Debug.Log("----5-------> DATA country_1 : " + data[5]);
		Debug.Log("------6-----> DATA country_2 : " + data[6]);
		Debug.Log("----7-------> DATA unique_id_1 : " + data[7]);
		Debug.Log("-----8------> DATA unique_id_2 : " + data[8]);
		Debug.Log("------9-----> DATA risultato : " + data[9]);
		
		Debug.Log("------10-----> DATA risultato_1 : " + data[10]);
		Debug.Log("-----11------> DATA risultato_2 : " + data[11]);	
		
		// The stored local id is matched against field 7 (player 1) and field 8 (player 2) to
		// decide which side, if any, is the local player.
		string s_myUNIQUEIDENTIFIER = PlayerPrefs.GetString("MY_UNIQUE_IDENTIFIER");

		int p_1_result = 0;
		string s_p_1_result = string.Empty;
		int p_2_result = 0;
		string s_p_2_result = string.Empty;
		bool hasPlayer_1_ended_RACE = false;
		bool hasPlayer_2_ended_RACE = false;
		
		string prefixGroup = "";
		UIButton _buttonP1Race;
		UIButton _buttonP2Race;
		
		UILabel _labelWinner;
		
		
		// Only race code 12 is handled; rows with any other code change nothing.
		switch( __raceCode ){
		
			
			case 12:
			
				
					
					hasPlayer_1_ended_RACE = false;
					hasPlayer_2_ended_RACE = false;
					
					// With group "F" this builds names such as "SpritePlayerForRacesDONE_1_F_1"
					// and "LabelPlayerForRaces_winner_1_F_race_1".
					prefixGroup = "_1_";
					
				_buttonP1Race = GameObject.Find("BUTTON_PLAY_RACE"+prefixGroup + group + "_1").GetComponent<UIButton>();
			  	_buttonP2Race = GameObject.Find("BUTTON_PLAY_RACE"+prefixGroup + group + "_2").GetComponent<UIButton>();
				
					// Local player is player 1: their label turns yellow, their button is enabled
					// only while they have no result yet, and the opponent's button stays
					// disabled.
					if(s_myUNIQUEIDENTIFIER == data[7]){
						Debug.Log("---SONO PLAYER 1 ********");
						s_p_1_result = data[10];
						// TryParse leaves 0 on failure, so an empty or non-numeric result counts
						// the same as "not raced yet".
						int.TryParse(s_p_1_result, out p_1_result);
						if( p_1_result > 0){
							GameObject.Find("SpritePlayerForRacesDONE"+prefixGroup + group + "_1").GetComponent<UISprite>().color  = Color.green;
							hasPlayer_1_ended_RACE = true;
						}
											
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group + "_1").GetComponent<UILabel>().color = Color.yellow;
					// The country field is used as a Resources path; if no texture is found there,
					// the cast yields null and the texture is cleared.
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
						
						if(!hasPlayer_1_ended_RACE){
							_buttonP1Race.isEnabled = true;
						}
						
						_buttonP2Race.isEnabled = false;
						// Records that the local player is side "1" for race 12.
						PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");
						
						s_p_2_result = data[11];
						int.TryParse(s_p_2_result, out p_2_result);
						if( p_2_result > 0){
							GameObject.Find("SpritePlayerForRacesDONE"+ prefixGroup + group + "_2").GetComponent<UISprite>().color  = Color.green;
						}			
						
						
					GameObject.Find ("LabelPlayerForRaces" +  prefixGroup+ group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
						
						_labelWinner = GameObject.Find ("LabelPlayerForRaces_winner"+prefixGroup + group + "_race_1").GetComponent<UILabel>();
						
						// A winner is shown only once both results are above 0, and the lower
						// result wins: e.g. 45 vs 52 shows name 1, while 52 vs 52 shows "DRAW". If
						// either result is 0, the label keeps its previous text.
						if ( p_1_result > 0 && p_2_result > 0 ){
							if ( p_1_result < p_2_result ){
								_labelWinner.text = data[3]; // set the P1 as the winner
							} else if ( p_1_result > p_2_result ){
								_labelWinner.text = data[4]; // set the P2 as the winner
							} else {
								_labelWinner.text = "DRAW"; // set as Draw
							}
						}
						
					} else if(s_myUNIQUEIDENTIFIER == data[8]){
						Debug.Log("---SONO PLAYER 2 ********");
						
					s_p_2_result = data[11];
					int.TryParse(s_p_2_result, out p_2_result);
					if( p_2_result > 0){
						GameObject.Find("SpritePlayerForRacesDONE"+ prefixGroup + group + "_2").GetComponent<UISprite>().color  = Color.green;
						hasPlayer_2_ended_RACE = true;
					}
					
						
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group  + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
						GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group  + "_2").GetComponent<UILabel>().color = Color.yellow;
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
						PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
						
						if(!hasPlayer_2_ended_RACE){
							_buttonP2Race.isEnabled = true;
						}
						
						
						_buttonP1Race.isEnabled = false;
						
						s_p_1_result = data[10];
						int.TryParse(s_p_1_result, out p_1_result);
						if( p_1_result > 0){
							GameObject.Find("SpritePlayerForRacesDONE"+ prefixGroup + group + "_1").GetComponent<UISprite>().color  = Color.green;
						}
						
						
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
					
						_labelWinner = GameObject.Find ("LabelPlayerForRaces_winner"+prefixGroup + group + "_race_1").GetComponent<UILabel>();
						
						if ( p_1_result > 0 && p_2_result > 0 ){
							if ( p_1_result < p_2_result ){
								_labelWinner.text = data[3]; // set the P1 as the winner
							} else if ( p_1_result > p_2_result ){
								_labelWinner.text = data[4]; // set the P2 as the winner
							} else {
								_labelWinner.text = "DRAW"; // set as Draw
							}
						}
						
						
					} else {
					// Local player is in neither slot: both buttons are disabled, no label is
					// highlighted, and the stored side stays "0".
					Debug.Log("---SONO PLAYER NESSUNO ********");
					
					s_p_2_result = data[11];
					int.TryParse(s_p_2_result, out p_2_result);
					if( p_2_result > 0){
						GameObject.Find("SpritePlayerForRacesDONE"+ prefixGroup + group + "_2").GetComponent<UISprite>().color  = Color.green;
					}
					
						
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
						
					
						_buttonP2Race.isEnabled = false;
						_buttonP1Race.isEnabled = false;
						
						s_p_1_result = data[10];
						int.TryParse(s_p_1_result, out p_1_result);
						if( p_1_result > 0){
							GameObject.Find("SpritePlayerForRacesDONE"+ prefixGroup + group + "_1").GetComponent<UISprite>().color  = Color.green;
						}
						
						
					GameObject.Find ("LabelPlayerForRaces" + prefixGroup+ group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
					GameObject.Find("TexturePlayerForRaces"+prefixGroup + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
				
						
						_labelWinner = GameObject.Find ("LabelPlayerForRaces_winner"+prefixGroup + group + "_race_1").GetComponent<UILabel>();
						
						if ( p_1_result > 0 && p_2_result > 0 ){
							if ( p_1_result < p_2_result ){
								_labelWinner.text = data[3]; // set the P1 as the winner
							} else if ( p_1_result > p_2_result ){
								_labelWinner.text = data[4]; // set the P2 as the winner
							} else {
								_labelWinner.text = "DRAW"; // set as Draw
							}
						}
				
				
					} // END PLAYER CHECK
					
				break;
				
			
		}
	}
	
	/// <summary>
	/// Reads the quarter-final players table and passes its '\n'-split rows to
	/// executeFinalTableCreation. On a network error nothing else in the chain starts.
	/// </summary>
	IEnumerator get_complete_quarter_table_list(){
		
		bool gotError = false;
		string _url = _BBTorneoController.URL_get_complete_book_table_list;
		// The table name is fixed here rather than held in a field, unlike the two final tables.
		string _table = "torneo_quarter_players";
		
		char[] splitcharrecords = { '\n' };
		string[] strArrRecord = null;
		
		WWWForm form = new WWWForm();
		form.AddField ("mytable", _table);
		WWW www = new WWW(_url, form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log ("[-------->BBTorneoFinalsController<-----------][get_complete_quarter_table_list][WWW ERROR] A: " + www.error);
			gotError = true;
		} else {
			Debug.Log ("[----------->BBTorneoFinalsController<-----------][get_complete_quarter_table_list][SUCCESS] A: " + www.text);
		
			string receivedData = www.text;
			receivedData = receivedData.Trim();
			Debug.Log ("[------------------->>>>>>>>>>BBTorneoFinalsController][get_complete_quarter_table_list][SUCCESS] TRIMMED *** A *** : " + receivedData);
		
			strArrRecord = receivedData.Split(splitcharrecords);
			
			executeFinalTableCreation(strArrRecord);
		}
		
		
	}
	
	
	/// <summary>
	/// Picks the two finalists from the quarter rows, books both, and starts the read-back that
	/// leads on to race creation.
	/// </summary>
	void executeFinalTableCreation(string[] data){
		
		string s_currentGroupAQuarter = null;
		string s_currentGroupBQuarter = null;
		int s_indexGroupAQuarter = 0;
		int s_indexGroupBQuarter = 0;
		
		// The two outputs of getFirstSecond are used below as 1-based row numbers into data;
		// int.Parse throws if either is null or non-numeric.
		BBStaticVariableTorneo.getFirstSecond(out s_currentGroupAQuarter, out s_currentGroupBQuarter, data);
		
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>primo QUARTER  : " + s_currentGroupAQuarter);
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>secondo QUARTER : " + s_currentGroupBQuarter);
		
		s_indexGroupAQuarter = int.Parse(s_currentGroupAQuarter);
		s_indexGroupBQuarter = int.Parse(s_currentGroupBQuarter);
		
		char[] splitchar = { ':' };
		string[] strRecord_1 = null;
		string[] strRecord_2 = null;
		string[] _p1 = new string[4];
		string[] _p2 = new string[4];
		
		// Converts the 1-based row numbers to array indices: e.g. "3" reads data[2].
		strRecord_1 =  data[s_indexGroupAQuarter-1].Split(splitchar);
		strRecord_2 =  data[s_indexGroupBQuarter-1].Split(splitchar);
		
		// Layout that prenotate_eliminatorie_finals expects: [0] slot "1"/"2", [1] quarter field 1
		// (name), [2] field 2 (country), [3] field 5 (unique id).
		_p1[0] = "1";
		_p1[1] = strRecord_1[1];
		_p1[2] = strRecord_1[2];
		_p1[3] = strRecord_1[5];
		
		_p2[0] = "2";
		_p2[1] = strRecord_2[1];
		_p2[2] = strRecord_2[2];
		_p2[3] = strRecord_2[5];

		for (int i = 0; i < strRecord_1.Length; i++) {
				Debug.Log("x  : " + i + " : " + strRecord_1[i]);
		}
		
		Debug.Log("---------------1-----------------");
		
		for (int i = 0; i < strRecord_2.Length; i++) {
				Debug.Log("x  : " + i + " : " + strRecord_2[i]);
		}
		
		Debug.Log("-----------------2---------------");
		
		// Each booking coroutine writes its PlayerPrefs before its first yield, so the keys
		// already exist when StartCoroutine returns. Their POSTs, however, run alongside the list
		// read started next, which does not wait for them.
		StartCoroutine( prenotate_eliminatorie_finals(finalPlayersTable, _p1) );	
		StartCoroutine( prenotate_eliminatorie_finals(finalPlayersTable, _p2) );
		
		// NEXT setRacesFrom Quarter TO --ELIMINATION
		StartCoroutine( getAllFinalPlayerListData( true ) );
		
	}
	
	
	// NEXT setRacesFrom Quarter TO --ELIMINATION
	IEnumerator getAllFinalPlayerListData( bool setUI ){
		
		// Reads the booked finalists from finalPlayersTable and, when setUI is true, fills the two
		// list slots; it then always starts _organizaRacesListFinals.
		string _url = URL_getAllFinalPlayerListData;
		string _table = finalPlayersTable;
		
		char[] splitcharrecords = { '\n' };
		
		string[] strArrRecord = null;
		
		WWWForm form = new WWWForm();
		form.AddField ("mytable", _table);
		WWW www = new WWW(_url, form);
		
		yield return www;
		// On error strArrRecord stays null, so the UI block is skipped but the chain still goes on
		// to race creation.
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log ("[-------->BbTorneoQuarterController<-----------][getAllQuarterPlayerListData][WWW ERROR] A: " + www.error);
		} else {
			Debug.Log ("[----------->BbTorneoQuarterController<-----------][getAllQuarterPlayerListData][SUCCESS] A: " + www.text);
		
			string receivedDataA = www.text;
			receivedDataA = receivedDataA.Trim();
			Debug.Log ("[------------------->>>>>>>>>>BbTorneoQuarterController][get_complete_book_table_list][SUCCESS] TRIMMED *** A *** : " + receivedDataA);
			
			strArrRecord = receivedDataA.Split(splitcharrecords);
			
			Debug.Log ("[------------------->>>>>>>>>>BbTorneoQuarterController][get_complete_book_table_list][SUCCESS] TRIMMED *** A *** >>>>>>>>>>>> 2 >>>>>>>: " + strArrRecord.Length);
		}
	
		if(setUI && strArrRecord != null){
			
			// POPULATE_DATA_UI
			
			char[] splitchar = { ':' };
			string s_tempDone = null;
			int i_tempDone = 0;
			
			 string[] strRecord_1 = null;
			 string[] strRecord_2 = null;
			
			// At least two rows are needed. Fields used per row: 1 name, 2 country resource, 3
			// points, 5 unique id, 7 raced flag.
			if( strArrRecord.Length > 1 ){ // the 2 players are prenotated
			
				strRecord_1 = strArrRecord[0].Split(splitchar);
			
				GameObject.Find ("LabelPlayerName_F_LIST_1").GetComponent<UILabel>().text = strRecord_1[1];
				GameObject.Find ("label_Points_code_F_LIST_1").GetComponent<UILabel>().text = strRecord_1[3];
				
				// Highlights the local player's own name in yellow by matching field 5 against the
				// stored id.
				if( strRecord_1[5] == PlayerPrefs.GetString("MY_UNIQUE_IDENTIFIER")){
			
					GameObject.Find ("LabelPlayerName_F_LIST_1").GetComponent<UILabel>().color = Color.yellow;
				}
				
				GameObject.Find ("Texture_code_country_F_LIST_1").GetComponent<UITexture>().mainTexture = Resources.Load( strRecord_1[2] ) as Texture2D;
				
				s_tempDone = strRecord_1[7];
				int.TryParse(s_tempDone, out i_tempDone);
				// A value above 0 in field 7 marks that finalist as having raced, shown by a green
				// sprite; non-numeric text parses to 0.
				if( i_tempDone > 0){
					GameObject.Find("Sprite_code_raceDone_F_LIST_1").GetComponent<UISprite>().color  = Color.green;
				}
				
				 strRecord_2 = strArrRecord[1].Split(splitchar);
			
				if( strRecord_2[5] == PlayerPrefs.GetString("MY_UNIQUE_IDENTIFIER")){
			
					GameObject.Find ("LabelPlayerName_F_LIST_2").GetComponent<UILabel>().color = Color.yellow;
				}
				
				GameObject.Find ("LabelPlayerName_F_LIST_2").GetComponent<UILabel>().text = strRecord_2[1];
				GameObject.Find ("label_Points_code_F_LIST_2").GetComponent<UILabel>().text = strRecord_2[3];
				GameObject.Find ("Texture_code_country_F_LIST_2").GetComponent<UITexture>().mainTexture = Resources.Load( strRecord_2[2] ) as Texture2D;
				
				s_tempDone = strRecord_2[7];
				int.TryParse(s_tempDone, out i_tempDone);
				if( i_tempDone > 0){
					GameObject.Find("Sprite_code_raceDone_F_LIST_2").GetComponent<UISprite>().color  = Color.green;
				}
			} else {
				// With fewer than two booked rows the current scene is reloaded instead of filling
				// the list.
				Application.LoadLevel (Application.loadedLevel);
			}
		} // end setUI
	
		// NEXT 
		StartCoroutine(_organizaRacesListFinals());
	}
	
	/// <summary>
	/// Asks the server how many rows finalRacesTable holds and creates race 12 only when the reply
	/// is exactly "0".
	/// </summary>
	IEnumerator _organizaRacesListFinals(){
		
		// On a network error res stays empty, which does not equal "0", so no race is created.
		string _url = _BBTorneoController.URL_chech_number_of_record_in_table;
		string res = string.Empty;
		
		WWWForm form = new WWWForm();
		form.AddField ("mytable", finalRacesTable);
		WWW www = new WWW(_url, form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log ("[BBTorneoFinalsController][_organizaRacesListFinals][WWW ERROR] : " + www.error);
		} else {
			Debug.Log ("[BBTorneoFinalsController][_organizaRacesListFinals][WWW SUCCESS] : " + www.text);
			res = www.text;
		}
		
		// The reply is compared untrimmed, so only the exact text "0" counts as an empty table.
		if (res == "0") { // la tabella non é stata popolata
			
			// ALL RACES
			yield return StartCoroutine(set_group_races_for_finals("12", finalRacesTable));
			
		} else { // la tabella é stata popolata
			
			Debug.Log ("[BBTorneoFinalsController][_organizaRacesListFinals]------------------FINALS---------->>> tabella completa non serve popolarla <<<<-------------------" );
		}
	}
	
	/// <summary>
	/// Posts one race row for raceCode into _table, using both finalists' details read back from
	/// PlayerPrefs.
	/// </summary>
	IEnumerator set_group_races_for_finals(string raceCode, string _table){
		
		
		string _url = _BBTorneoController.URL_set_group_races;
		
		string playergroupcode_p_1 = null;
		string playergroupcode_p_2 = null;
		
		string name_1 = null;
		string name_2 = null;
		
		string country_1 = null;
		string country_2 = null;
		
		string unique_id_1 = null;
		string unique_id_2 = null;
		
		// Builds keys such as "playerListFinalsr_F_1_name", the same ones
		// prenotate_eliminatorie_finals writes.
		string prefixGroup = "_F_";
		
		
		// Only "12" fills the fields; for any other code they stay null when the form is built.
		switch( raceCode ){
		
			
			case "12":
			
				// PlayerPrefs.GetString returns an empty string for a missing key, so an unbooked
				// slot is posted with empty values.
				playergroupcode_p_1 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"1_playergroupcode");
				playergroupcode_p_2 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"2_playergroupcode");
				
				name_1 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"1_name");
				name_2 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"2_name");
				
				country_1 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"1_country");
				country_2 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"2_country");
				
				unique_id_1 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"1_unique_id");
				unique_id_2 = PlayerPrefs.GetString("playerListFinalsr"+prefixGroup+"2_unique_id");
				break;
				

			
		}
		
		Debug.Log("------------------------------");
		Debug.Log("playergroupcode_p_1 : " + playergroupcode_p_1);
		Debug.Log("playergroupcode_p_2 : " + playergroupcode_p_2);
		Debug.Log("name_1 : " + name_1);
		Debug.Log("name_2 : " + name_2);
		Debug.Log("country_1 : " + country_1);
		Debug.Log("country_2 : " + country_2);
		Debug.Log("unique_id_1 : " + unique_id_1);
		Debug.Log("unique_id_2 : " + unique_id_2);
		Debug.Log("------------------------------");
		
		WWWForm form = new WWWForm();
        form.AddField ("mytable", _table);
		form.AddField ("race_code", raceCode);
		form.AddField ("playergroupcode_p_1", playergroupcode_p_1);
		form.AddField ("playergroupcode_p_2", playergroupcode_p_2);
		form.AddField ("name_1", name_1);
		form.AddField ("name_2", name_2);
		form.AddField ("country_1", country_1);
		form.AddField ("country_2", country_2);
		form.AddField ("unique_id_1", unique_id_1);
		form.AddField ("unique_id_2", unique_id_2);
		// Results start at 0, which the race panel reads as "not raced" because it counts only
		// results above 0.
		form.AddField ("risultato", 0);
		form.AddField ("free1", "NULL");
		form.AddField ("free2", 0);
	
		WWW www = new WWW(_url, form);
		
		yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
					Debug.Log("------------------------------------------------------------------------------------------------->***** set_group_races ****** ERROR ****** : " + www.error);
			} else{
			Debug.Log("***** set_group_races *************** FINALS *********** ****** SUCCESS ****** : " + www.text + " raceCode : " + raceCode );
		}
	}
	
	/// <summary>
	/// Stores one finalist in PlayerPrefs under its slot, then posts the booking to the given
	/// table.
	/// </summary>
	IEnumerator prenotate_eliminatorie_finals(string _table, string[] data ){

		Debug.Log("--------------------------->>>>>>>>>>> prenotate_eliminatorie_finals table : " + _table + " playergroupcode : " + data[0] + " name : " + data[1]);
				
		
		// The slot comes from data[0]. Values other than "1" or "2" skip the PlayerPrefs write,
		// but the booking is still posted.
		if ( data[0] == "1" ) {
			
			PlayerPrefs.SetString("playerListFinalsr_F_1_playergroupcode", data[0]);
			PlayerPrefs.SetString("playerListFinalsr_F_1_name", data[1]);
			PlayerPrefs.SetString("playerListFinalsr_F_1_country", data[2]);
			PlayerPrefs.SetString("playerListFinalsr_F_1_unique_id", data[3]);
				
		} 
		
		if ( data[0] == "2" ) {
			
			PlayerPrefs.SetString("playerListFinalsr_F_2_playergroupcode", data[0]);
			PlayerPrefs.SetString("playerListFinalsr_F_2_name", data[1]);
			PlayerPrefs.SetString("playerListFinalsr_F_2_country", data[2]);
			PlayerPrefs.SetString("playerListFinalsr_F_2_unique_id", data[3]);
			
		}
		
		string _url = _BBTorneoController.URL_prenotate_eliminatorie;
		
        WWWForm form = new WWWForm();
        form.AddField ("mytable", _table);
		form.AddField ("name", data[1]);
		form.AddField ("country", data[2]);
		// A new booking starts with 0 points and is marked occupied with 1.
		form.AddField ("points", 0);
		form.AddField ("occupata", 1);
		form.AddField ("unique_id", data[3]);
		
		form.AddField ("free1", "NULL");
		form.AddField ("free2", 0);
		
		form.AddField ("playergroupcode", data[0]);
		
		
		WWW www = new WWW(_url, form);
		
		yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
					Debug.Log("[BBTorneoFinalsController][prenotate_eliminatorie_finals][WWW ERROR] : " + www.error);
			} else{
			Debug.Log("[BBTorneoFinalsController][prenotate_eliminatorie_finals][SUCCESS] : " + www.text);
		}
	}
}
