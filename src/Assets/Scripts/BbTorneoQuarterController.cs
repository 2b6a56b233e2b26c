/*
 * Builds and runs the quarter-final stage of a tournament, using a web backend and NGUI widgets.
 * get_complete_book_table_list downloads both group player tables. executeQuarterTableCreation
 * takes two rows from each table and turns them into four slots. prenotate_eliminatorie_quarter
 * stores each slot in PlayerPrefs and posts it to the server. _organizaRacesListQuarter then
 * creates the six pairings 12, 13, 14, 23, 24 and 34 from those PlayerPrefs keys, unless the races
 * table already reports six rows. The races window reads the races table back and shows names,
 * results, country textures and a winner, enabling a play button only for the local player's own
 * unfinished side.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviour that must sit on the same GameObject as a BBTorneoController, because Awake looks
/// that component up there. Most coroutines read URLs, table names and the window root from it. All
/// network calls are Unity WWW posts driven by coroutines started on this component, so they stop
/// if this component is destroyed or its GameObject is deactivated.
/// </summary>
public class BbTorneoQuarterController : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake. Every method that reads a URL, a group table name or allWindowsRoot goes
    /// through it, so a missing sibling component makes those calls throw NullReferenceException.
    /// </summary>
    private BBTorneoController _BBTorneoController;
	/// <summary>
	/// Name of the server table that holds the six quarter races. It is posted as the mytable field
	/// by _organizaRacesListQuarter and by update_ContentGROUP_RACES, so it must match the backend
	/// table name exactly.
	/// </summary>
	private string quarterRacesTable = "torneo_quater_races";
    /// <summary>
    /// Server table for the four quarter slots. executeQuarterTableCreation writes into it through
    /// prenotate_eliminatorie_quarter, and getAllQuarterPlayerListData reads it back, so both
    /// directions depend on this one name.
    /// </summary>
    private string quarterPlayersTable = "torneo_quarter_players";
    /// <summary>
    /// The only endpoint held here rather than on BBTorneoController. getAllQuarterPlayerListData
    /// posts the players table name to it and expects newline-separated rows with colon-delimited
    /// fields back.
    /// </summary>
    private string URL_getAllQuarterPlayerListData = "http://www.gameserver.example/showjumpingtwo/get_complete_book_table_list.php";

    /// <summary>
    /// Resolves the controller in Awake so it is ready before Start or any button callback on this
    /// object can start a coroutine that needs it.
    /// </summary>
    void Awake()
    {
        _BBTorneoController = GetComponent<BBTorneoController>();
    }

	void Update () {
		
	}

    /// <summary>
    /// Entry point of the quarter build. It only starts the fetch of both group tables; slot
    /// creation, the list refresh and race creation all chain off that coroutine finishing without
    /// an error.
    /// </summary>
    private void gotExecuteQuaterControllerStart()
    {
        StartCoroutine(get_complete_book_table_list());
    }

	/// <summary>
	/// Refreshes the races window. All twelve play buttons are disabled first, and the coroutine
	/// then re-enables at most one button per race, the local player's own unfinished side. The
	/// group string "Q" becomes the middle part of every widget name the coroutine looks up, e.g.
	/// BUTTON_PLAY_RACE_1_Q_1.
	/// </summary>
	private void update_ContentGROUP_RACES() {
		setAllButtonDisabledForEliminationRaces();
        StartCoroutine(popolateEliminationRacesUI_Quarter("Q", quarterRacesTable));
	}
	/// <summary>
	/// Refreshes the quarter player list and writes it into the LIST widgets. The called coroutine
	/// also ends by starting _organizaRacesListQuarter, so opening the list can create the races
	/// when the races table is not yet full.
	/// </summary>
	private void update_ContentGROUP_LIST() {
		StartCoroutine(getAllQuarterPlayerListData(true));
	}
    /// <summary>
    /// Downloads the quarter players table and, when setUI is true, fills the four LIST rows.
    /// Either way it finishes by starting _organizaRacesListQuarter, so the race count is checked
    /// after every call, even when the download failed.
    /// </summary>
    private IEnumerator getAllQuarterPlayerListData(bool setUI) {

        string _url = URL_getAllQuarterPlayerListData;
        string _table = quarterPlayersTable;

        // Records are split on the newline character only; each record is later split on ':' into
        // fields.
        char[] splitcharrecords = { '\n' };
        string[] strArrRecord = null;

        // FILL TABLE A
        WWWForm form = new WWWForm();
        // The table is chosen only by the posted mytable field; no other field is sent to this
        // endpoint.
        form.AddField("mytable", _table);

        WWW www = new WWW(_url, form);
        yield return www;

        // On a network error strArrRecord stays null. The UI block below is then skipped, while
        // the final race-organizing step still runs.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[-------->BbTorneoQuarterController<-----------][getAllQuarterPlayerListData][WWW ERROR] A: " + www.error);
        }
        else
        {
            Debug.Log("[----------->BbTorneoQuarterController<-----------][getAllQuarterPlayerListData][SUCCESS] A: " + www.text);

            string receivedDataA = www.text;
            // Trim removes leading and trailing whitespace, so a trailing newline in the reply
            // does not become an empty last record after the split.
            receivedDataA = receivedDataA.Trim();

            Debug.Log("[------------------->>>>>>>>>>BbTorneoQuarterController][get_complete_book_table_list][SUCCESS] TRIMMED *** A *** : " + receivedDataA);

            strArrRecord = receivedDataA.Split(splitcharrecords);
        }

        // At least four records are needed because rows 0 to 3 are read by fixed index; any extra
        // records are ignored. Each of those four records also needs at least eight ':' fields, or
        // reading field 7 throws IndexOutOfRangeException.
        if (setUI && strArrRecord != null && strArrRecord.Length > 3) {
            char[] splitchar = { ':' };
            string s_tempDone = null;
            int i_tempDone = 0;
            string[] strRecord_1 = null;
            string[] strRecord_2 = null;
            string[] strRecord_3 = null;
            string[] strRecord_4 = null;

            // Records are used in server order: record 0 fills LIST_1, record 1 fills LIST_2, and
            // so on. There is no sorting and no check of the slot number inside the record.
            strRecord_1 = strArrRecord[0].Split(splitchar);
            strRecord_2 = strArrRecord[1].Split(splitchar);
            strRecord_3 = strArrRecord[2].Split(splitchar);
            strRecord_4 = strArrRecord[3].Split(splitchar);

            //1
            GameObject.Find("LabelPlayerName_Q_LIST_1").GetComponent<UILabel>().text = strRecord_1[1];
            // Field layout used for every row: [1] is the name, [3] the points text and [2] a
            // Resources path loaded as the country texture. A path that is not found or is not a
            // Texture2D gives a null texture. Field [7] is the done flag.
            GameObject.Find("label_Points_code_Q_LIST_1").GetComponent<UILabel>().text = strRecord_1[3];
            GameObject.Find("Texture_code_country_Q_LIST_1").GetComponent<UITexture>().mainTexture = Resources.Load(strRecord_1[2]) as Texture2D;
            s_tempDone = strRecord_1[7];
            // TryParse writes 0 into i_tempDone when parsing fails, so the value from the previous
            // row cannot leak into this one. Text such as "" or "x" counts as not done, while any
            // positive number such as "1" turns the done sprite green; no other colour is set
            // here.
            int.TryParse(s_tempDone, out i_tempDone);
            if (i_tempDone > 0)
                GameObject.Find("Sprite_code_raceDone_Q_LIST_1").GetComponent<UISprite>().color = Color.green;

            //2
            GameObject.Find("LabelPlayerName_Q_LIST_2").GetComponent<UILabel>().text = strRecord_2[1];
            // Rows 2 to 4 repeat row 1's field layout, each with the next record and widget names
            // ending in _2, _3 and _4.
            GameObject.Find("label_Points_code_Q_LIST_2").GetComponent<UILabel>().text = strRecord_2[3];
            GameObject.Find("Texture_code_country_Q_LIST_2").GetComponent<UITexture>().mainTexture = Resources.Load(strRecord_2[2]) as Texture2D;
            s_tempDone = strRecord_2[7];
            int.TryParse(s_tempDone, out i_tempDone);
            if (i_tempDone > 0)
                GameObject.Find("Sprite_code_raceDone_Q_LIST_2").GetComponent<UISprite>().color = Color.green;
            
            //3
            GameObject.Find("LabelPlayerName_Q_LIST_3").GetComponent<UILabel>().text = strRecord_3[1];
            GameObject.Find("label_Points_code_Q_LIST_3").GetComponent<UILabel>().text = strRecord_3[3];
            GameObject.Find("Texture_code_country_Q_LIST_3").GetComponent<UITexture>().mainTexture = Resources.Load(strRecord_3[2]) as Texture2D;
            s_tempDone = strRecord_3[7];
            int.TryParse(s_tempDone, out i_tempDone);
            if (i_tempDone > 0)
                GameObject.Find("Sprite_code_raceDone_Q_LIST_3").GetComponent<UISprite>().color = Color.green;
            
            //4
            GameObject.Find("LabelPlayerName_Q_LIST_4").GetComponent<UILabel>().text = strRecord_4[1];
            GameObject.Find("label_Points_code_Q_LIST_4").GetComponent<UILabel>().text = strRecord_4[3];
            GameObject.Find("Texture_code_country_Q_LIST_4").GetComponent<UITexture>().mainTexture = Resources.Load(strRecord_4[2]) as Texture2D;
            s_tempDone = strRecord_4[7];
            int.TryParse(s_tempDone, out i_tempDone);
            if (i_tempDone > 0)
                GameObject.Find("Sprite_code_raceDone_Q_LIST_4").GetComponent<UISprite>().color = Color.green;
        }
        
        // Started without waiting, so this coroutine ends right after. The race check runs on its
        // own and takes slot data from PlayerPrefs, not from the rows downloaded here.
        StartCoroutine(_organizaRacesListQuarter());
    }


    /// <summary>
    /// Fetches the full player tables of group A and group B from BBTorneoController's endpoint,
    /// one after the other. Both record arrays go to executeQuarterTableCreation only when neither
    /// request returned an error.
    /// </summary>
    private IEnumerator get_complete_book_table_list()
    {
        // Set by either request's error branch. The B request is still sent after an A failure,
        // but no quarter slots are created unless both requests succeeded.
        bool gotError = false;
        string _url = _BBTorneoController.URL_get_complete_book_table_list;
        string _tableA = _BBTorneoController.group_A_playerTable;
        string _tableB = _BBTorneoController.group_B_playerTable;

        char[] splitcharrecords = { '\n' };
        string[] strArrRecordA = null;
        string[] strArrRecordB = null;

        // FILL TABLE A
        WWWForm form = new WWWForm();
        // Both group table names and the URL are read from BBTorneoController fields, not from
        // this class.
        form.AddField("mytable", _tableA);

        WWW www = new WWW(_url, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[-------->BbTorneoQuarterController<-----------][get_complete_book_table_list][WWW ERROR] A: " + www.error);
            gotError = true;
        }
        else
        {
            Debug.Log("[----------->BbTorneoQuarterController<-----------][get_complete_book_table_list][SUCCESS] A: " + www.text);

            string receivedDataA = www.text;
            receivedDataA = receivedDataA.Trim();

            Debug.Log("[------------------->>>>>>>>>>BbTorneoQuarterController][get_complete_book_table_list][SUCCESS] TRIMMED *** A *** : " + receivedDataA);

            strArrRecordA = receivedDataA.Split(splitcharrecords);
        }

        // FILL TABLE B
        WWWForm formB = new WWWForm();
        // A fresh form and WWW are used for B. The A request has fully completed at the yield
        // above before this one is sent.
        formB.AddField("mytable", _tableB);

        WWW wwwB = new WWW(_url, formB);
        yield return wwwB;

        if (!string.IsNullOrEmpty(wwwB.error))
        {
            Debug.Log("[-------->BbTorneoQuarterController<-----------][get_complete_book_table_list][WWW ERROR] B: " + wwwB.error);
            gotError = true;
        }
        else
        {
            Debug.Log("[----------->BbTorneoQuarterController<-----------][get_complete_book_table_list][SUCCESS] B: " + wwwB.text);

            string receivedDataB = wwwB.text;
            receivedDataB = receivedDataB.Trim();

            Debug.Log("[------------------->>>>>>>>>>BbTorneoQuarterController][get_complete_book_table_list][SUCCESS] TRIMMED *** B *** : " + receivedDataB);

            strArrRecordB = receivedDataB.Split(splitcharrecords);
        }


        // Both arrays are non-null here, since each array stays null only when its own request
        // reported an error.
        if (!gotError)
        {
            executeQuarterTableCreation(strArrRecordA, strArrRecordB);
        }
    }


    /// <summary>
    /// Turns the two group tables into the four quarter slots. Slots 1 and 2 come from the group A
    /// rows at primoValA and secondoValA, and slots 3 and 4 from the group B rows at primoValB and
    /// secondoValB. Each slot keeps only the three fields that prenotate_eliminatorie_quarter posts
    /// as name, country and unique_id.
    /// </summary>
    private void executeQuarterTableCreation(string[] dataA, string[] dataB)
    {
        string primoStringA = null;
        string primoStringB = null;
        string secondoStringA = null;
        string secondoStringB = null;

        int primoValA = 0;
        int primoValB = 0;
        int secondoValA = 0;
        int secondoValB = 0;

        // getFirstSecond fills four strings from the two arrays; the code below reads them as
        // 1-based row positions inside dataA and dataB.
        BBStaticVariableTorneo.getFirstSecond(out primoStringA, out primoStringB, out secondoStringA, out secondoStringB, dataA, dataB);

        Debug.Log("primo A : " + primoStringA);
        Debug.Log("primo B : " + primoStringB);
        Debug.Log("secondo A : " + secondoStringA);
        Debug.Log("secondo B : " + secondoStringB);

        // int.Parse throws on null or non-numeric text. In that case the method stops here, before
        // any slot is stored and before any button is disabled.
        primoValA = int.Parse(primoStringA);
        primoValB = int.Parse(primoStringB);
        secondoValA = int.Parse(secondoStringA);
        secondoValB = int.Parse(secondoStringB);

        char[] splitchar = { ':' };
        string[] strRecord_A_1 = null;
        string[] strRecord_A_2 = null;
        string[] strRecord_B_1 = null;
        string[] strRecord_B_2 = null;

        // Each slot array holds [0] the slot number as text ("1" to "4"), [1] the name, [2] the
        // country and [3] the unique id; prenotate_eliminatorie_quarter relies on exactly this
        // order.
        string[] quart_data_1 = new string[4];
        string[] quart_data_2 = new string[4];
        string[] quart_data_3 = new string[4];
        string[] quart_data_4 = new string[4];

        // Positions are 1-based: a value of 3 selects dataA[2], the third record. A position of 0,
        // or one past the array length, throws IndexOutOfRangeException. Each selected record
        // needs at least six ':' fields because field 5 is read.
        strRecord_A_1 = dataA[primoValA - 1].Split(splitchar);
        strRecord_A_2 = dataA[secondoValA - 1].Split(splitchar);
        strRecord_B_1 = dataB[primoValB - 1].Split(splitchar);
        strRecord_B_2 = dataB[secondoValB - 1].Split(splitchar);

        quart_data_1[0] = "1";
        // Group fields 1, 2 and 5 land in slot fields 1, 2 and 3, so the index numbers differ
        // between a group row and a slot array.
        quart_data_1[1] = strRecord_A_1[1];
        quart_data_1[2] = strRecord_A_1[2];
        quart_data_1[3] = strRecord_A_1[5];

        quart_data_2[0] = "2";
        quart_data_2[1] = strRecord_A_2[1];
        quart_data_2[2] = strRecord_A_2[2];
        quart_data_2[3] = strRecord_A_2[5];

        quart_data_3[0] = "3";
        quart_data_3[1] = strRecord_B_1[1];
        quart_data_3[2] = strRecord_B_1[2];
        quart_data_3[3] = strRecord_B_1[5];

        quart_data_4[0] = "4";
        quart_data_4[1] = strRecord_B_2[1];
        quart_data_4[2] = strRecord_B_2[2];
        quart_data_4[3] = strRecord_B_2[5];

        // Every active button under the controller's window root is disabled while slots and races
        // are written; _organizaRacesListQuarter re-enables them when it finishes.
        disableAllVisibleButtonsComplete(false);

        // The four bookings are started together and not awaited, so their server requests may
        // complete in any order. Each booking first writes its PlayerPrefs keys, and
        // set_group_races_for_quarter reads those keys later.
        StartCoroutine(prenotate_eliminatorie_quarter(quarterPlayersTable, quart_data_1));
        StartCoroutine(prenotate_eliminatorie_quarter(quarterPlayersTable, quart_data_2));
        StartCoroutine(prenotate_eliminatorie_quarter(quarterPlayersTable, quart_data_3));
        StartCoroutine(prenotate_eliminatorie_quarter(quarterPlayersTable, quart_data_4));

		// Re-reads the players table without touching the UI. Its effect here is to start
		// _organizaRacesListQuarter when it finishes, which creates the six races from the stored
		// slots.
		StartCoroutine(getAllQuarterPlayerListData(false));

        //FINE DEL POPOLAMENTO DELLA TABELLA QUARTI
    }

    /// <summary>
    /// Stores one quarter slot under PlayerPrefs keys of the form
    /// playerListQuarter_Q_&lt;slot&gt;_&lt;field&gt;, then posts it to the booking endpoint. data
    /// must be the four-element array built in executeQuarterTableCreation. A slot code other than
    /// "1" to "4" writes no PlayerPrefs keys but is still posted.
    /// </summary>
    private IEnumerator prenotate_eliminatorie_quarter(string _table, string[] data)
    {
        // Waits until the end of the current frame before storing. The four bookings started in
        // the same frame therefore store their keys at that same point, before any of their
        // requests is sent.
        yield return new WaitForEndOfFrame();

        Debug.Log("--------------------------->>>>>>>>>>> prenotate_eliminatorie_quarter table : " + _table + " playergroupcode : " + data[0] + " name : " + data[1]);

        // The four blocks differ only in the slot digit inside the keys. For example, data {"3",
        // name, country, id} writes playerListQuarter_Q_3_playergroupcode = "3" plus the matching
        // _name, _country and _unique_id keys.
        if (data[0] == "1")
        {
            PlayerPrefs.SetString("playerListQuarter_Q_1_playergroupcode", data[0]);
            PlayerPrefs.SetString("playerListQuarter_Q_1_name", data[1]);
            PlayerPrefs.SetString("playerListQuarter_Q_1_country", data[2]);
            PlayerPrefs.SetString("playerListQuarter_Q_1_unique_id", data[3]);
        }
        if (data[0] == "2")
        {
            PlayerPrefs.SetString("playerListQuarter_Q_2_playergroupcode", data[0]);
            PlayerPrefs.SetString("playerListQuarter_Q_2_name", data[1]);
            PlayerPrefs.SetString("playerListQuarter_Q_2_country", data[2]);
            PlayerPrefs.SetString("playerListQuarter_Q_2_unique_id", data[3]);
        }
        if (data[0] == "3")
        {
            PlayerPrefs.SetString("playerListQuarter_Q_3_playergroupcode", data[0]);
            PlayerPrefs.SetString("playerListQuarter_Q_3_name", data[1]);
            PlayerPrefs.SetString("playerListQuarter_Q_3_country", data[2]);
            PlayerPrefs.SetString("playerListQuarter_Q_3_unique_id", data[3]);
        }
        if (data[0] == "4")
        {
            PlayerPrefs.SetString("playerListQuarter_Q_4_playergroupcode", data[0]);
            PlayerPrefs.SetString("playerListQuarter_Q_4_name", data[1]);
            PlayerPrefs.SetString("playerListQuarter_Q_4_country", data[2]);
            PlayerPrefs.SetString("playerListQuarter_Q_4_unique_id", data[3]);
        }

        // URL_prenotate_eliminatorie is read from BBTorneoController when the post is built.
        string _url = _BBTorneoController.URL_prenotate_eliminatorie;

        WWWForm form = new WWWForm();

        // A new slot row is sent with points 0 and occupata 1. free1 is the literal text "NULL",
        // free2 is 0, and playergroupcode carries the slot number taken from data[0].
        form.AddField("mytable", _table);
        form.AddField("name", data[1]);
        form.AddField("country", data[2]);
        form.AddField("points", 0);
        form.AddField("occupata", 1);
        form.AddField("unique_id", data[3]);
        form.AddField("free1", "NULL");
        form.AddField("free2", 0);
        form.AddField("playergroupcode", data[0]);


        WWW www = new WWW(_url, form);
        // The coroutine resumes only after the response arrives, so the log below reflects the
        // finished request.
        yield return www;

        // A failed post is only logged; the PlayerPrefs keys written above remain in place either
        // way.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[BBTorneoController][prenotate_eliminatorie][WWW ERROR] : " + www.error);
        }
        else
        {
            Debug.Log("[BBTorneoController][prenotate_eliminatorie][SUCCESS] : " + www.text);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Posts a table name to the check endpoint, splits the reply into newline records, and splits
    /// each record longer than 10 characters into ':' fields.
    /// </summary>
    private IEnumerator check_prenotate_eliminatorie_quarter(string _table, string group)
    {
        string _url = _BBTorneoController.URL_check_prenotate_eliminatorie;

        WWWForm form = new WWWForm();

        form.AddField("mytable", _table);

        WWW www = new WWW(_url, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[BBTorneoController][check_prenotate_eliminatorie][WWW ERROR] : " + www.error);
        }
        else
        {
            Debug.Log("[BBTorneoController][check_prenotate_eliminatorie][SUCCESS] : " + www.text);

            // An empty reply ends the coroutine here, before Trim and Split run.
            if (string.IsNullOrEmpty(www.text)) yield break;
            string receivedData = www.text;
            string[] strArrRecord = null;
            receivedData = receivedData.Trim();

            Debug.Log("[BBTorneoController][check_prenotate_eliminatorie][SUCCESS] TRIMMED : " + receivedData);

            char[] splitcharrecords = { '\n' };
            strArrRecord = receivedData.Split(splitcharrecords);

            for (int i = 0; i < strArrRecord.Length; i++)
            {
                Debug.Log("strArrRecord : " + i + " - " + strArrRecord[i] + "  strArrRecord.Length : " + strArrRecord.Length);

                // Lines of 10 characters or fewer are treated as non-records and skipped.
                if (strArrRecord[i].Length > 10)
                {
                    string recorddata = strArrRecord[i];
                    string[] strRecord = null;

                    char[] splitchar = { ':' };

                    strRecord = recorddata.Split(splitchar);
                }
            }
        }
    }


    /// <summary>
    /// Creates one quarter race row for the pairing named by raceCode, whose two digits are slot
    /// numbers; for example "24" pairs slot 2 with slot 4. Both sides' data comes from the
    /// PlayerPrefs keys written by prenotate_eliminatorie_quarter, so the slots must already have
    /// been stored on this device.
    /// </summary>
    private IEnumerator set_group_races_for_quarter(string raceCode, string _table)
    {
        string _url = _BBTorneoController.URL_set_group_races;
        string playergroupcode_p_1 = null;
        string playergroupcode_p_2 = null;
        string name_1 = null;
        string name_2 = null;
        string country_1 = null;
        string country_2 = null;
        string unique_id_1 = null;
        string unique_id_2 = null;

        // Joined into keys such as "playerListQuarter" + "_Q_" + "2_name" =
        // "playerListQuarter_Q_2_name", the same form the booking step writes.
        string prefixGroup = "_Q_";

        // Only the six codes below are handled; any other code leaves all eight values null.
        switch (raceCode)
        {

            // Side 1 always takes the lower slot digit and side 2 the higher one. For example,
            // "13" reads slot 1 into the _1 values and slot 3 into the _2 values.
            case "12":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_unique_id");
                break;
            case "13":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_unique_id");
                break;
            case "14":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "1_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_unique_id");
                break;
            case "23":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_unique_id");
                break;
            case "24":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "2_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_unique_id");
                break;
            case "34":
                playergroupcode_p_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_playergroupcode");
                playergroupcode_p_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_playergroupcode");
                name_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_name");
                name_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_name");
                country_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_country");
                country_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_country");
                unique_id_1 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "3_unique_id");
                unique_id_2 = PlayerPrefs.GetString("playerListQuarter" + prefixGroup + "4_unique_id");
                break;
        }

        Debug.Log("------------------------------");
        Debug.Log("playergroupcode_p_1 : " + playergroupcode_p_1);
        Debug.Log("playergroupcode_p_2 : " + playergroupcode_p_2);
        Debug.Log("name_1 : " + name_1);
        Debug.Log("name_2 : " + name_2);
        Debug.Log("country_1 : " + country_1);
        Debug.Log("country_1 : " + country_1);
        Debug.Log("unique_id_1 : " + unique_id_1);
        Debug.Log("unique_id_2 : " + unique_id_2);
        Debug.Log("------------------------------");

        // Every race row starts with risultato 0. free1 is again the literal text "NULL", and
        // free2 is 0.
        WWWForm form = new WWWForm();

        form.AddField("mytable", _table);
        form.AddField("race_code", raceCode);
        form.AddField("playergroupcode_p_1", playergroupcode_p_1);
        form.AddField("playergroupcode_p_2", playergroupcode_p_2);
        form.AddField("name_1", name_1);
        form.AddField("name_2", name_2);
        form.AddField("country_1", country_1);
        form.AddField("country_2", country_2);
        form.AddField("unique_id_1", unique_id_1);
        form.AddField("unique_id_2", unique_id_2);
        form.AddField("risultato", 0);
        form.AddField("free1", "NULL");
        form.AddField("free2", 0);

        WWW www = new WWW(_url, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("------------------------------------------------------------------------------------------------->***** set_group_races ****** ERROR ****** : " + www.error);
        }
        else
        {
            Debug.Log("***** set_group_races ****** SUCCESS ****** : " + www.text + " raceCode : " + raceCode);
            // Reloads the current scene after the "34" race is posted without error.
            // _organizaRacesListQuarter posts "34" last, so the reload follows all six races; if
            // the "34" request fails, there is no reload.
            if (raceCode == "34")
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
    /// <summary>
    /// Asks how many rows the quarter races table has. Unless the reply is exactly "6", it creates
    /// all six pairings in order, then re-enables every active button under the window root.
    /// </summary>
    private IEnumerator _organizaRacesListQuarter()
    {
        string _url = _BBTorneoController.URL_chech_number_of_record_in_table;
        string res = string.Empty;

        WWWForm form = new WWWForm();

        // Only the table name is posted; the reply text is compared as a whole against "6".
        form.AddField("mytable", quarterRacesTable);

        WWW www = new WWW(_url, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[BbTorneoQuarterController][_organizaRacesListQuarter][WWW ERROR] : " + www.error);
        }
        else
        {
            Debug.Log("[BbTorneoQuarterController][_organizaRacesListQuarter][WWW SUCCESS] : " + www.text);
            res = www.text;
        }

        // This is an exact string comparison. "6" skips creation, while "5", "6" with surrounding
        // whitespace, or the empty res left by a network error all lead to the six races being
        // posted.
        if (res == "6")
        {
            Debug.Log("[BbTorneoQuarterController][_organizaRacesListQuarter]---------------------------->>> tabella completa non serve popolarla <<<<-------------------");
        }
        else
        {
            // fill the torneo elimination races QUARTER
            yield return StartCoroutine(set_group_races_for_quarter("12", quarterRacesTable));
            // Each creation is awaited with yield return StartCoroutine, so the posts go out one
            // at a time in the order 12, 13, 14, 23, 24, 34. That order keeps "34", which triggers
            // the scene reload, last.
            yield return StartCoroutine(set_group_races_for_quarter("13", quarterRacesTable));
            yield return StartCoroutine(set_group_races_for_quarter("14", quarterRacesTable));
            yield return StartCoroutine(set_group_races_for_quarter("23", quarterRacesTable));
            yield return StartCoroutine(set_group_races_for_quarter("24", quarterRacesTable));
            yield return StartCoroutine(set_group_races_for_quarter("34", quarterRacesTable));
        }
        // Runs on both branches and undoes the disable done in executeQuarterTableCreation.
        disableAllVisibleButtonsComplete(true);
    }

    /// <summary>
    /// Loads the races table and hands each record to setUIDataForEliminationGroupRACES_Quarter.
    /// group is the middle part of every widget name, "Q" for the quarter window.
    /// </summary>
    private IEnumerator popolateEliminationRacesUI_Quarter(string group, string _table)
    {
        // All six MyEliminationRacesCode_<code>_POS keys are reset to "0" before the request. A
        // race in which the local player does not appear keeps "0", and the UI step writes "1" or
        // "2" for the races the player is in.
        PlayerPrefs.SetString("MyEliminationRacesCode_12_POS", "0");
        PlayerPrefs.SetString("MyEliminationRacesCode_13_POS", "0");
        PlayerPrefs.SetString("MyEliminationRacesCode_14_POS", "0");
        PlayerPrefs.SetString("MyEliminationRacesCode_23_POS", "0");
        PlayerPrefs.SetString("MyEliminationRacesCode_24_POS", "0");
        PlayerPrefs.SetString("MyEliminationRacesCode_34_POS", "0");

        string _url = _BBTorneoController.URL_get_eliminatorie_list;

        WWWForm form = new WWWForm();

        form.AddField("mytable", _table);

        WWW www = new WWW(_url, form);
        yield return www;

        // On error the keys stay at "0" and no widget changes; the buttons stay disabled from
        // update_ContentGROUP_RACES.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("***** popolateEliminationRacesUI_Quarter ****** ERROR ****** : " + www.error);
        }
        else
        {
            Debug.Log("***** popolateEliminationRacesUI_Quarter ****** SUCCESS ****** : " + www.text + " _table : " + _table);
            string receivedData = www.text;
            receivedData = receivedData.Trim();

            Debug.Log("[------------------->>>>>>>>>>BbTorneoQuarterController][popolateEliminationRacesUI_Quarter][SUCCESS] TRIMMED : " + receivedData);
            string[] strArrRecord = null;
            char[] splitcharrecords = { '\n' };
            // Trimming first keeps a trailing newline from producing an empty final record; short
            // lines are filtered below.
            strArrRecord = receivedData.Split(splitcharrecords);

            for (int i = 0; i < strArrRecord.Length; i++)
            {
                Debug.Log("strArrRecord : " + i + " - " + strArrRecord[i] + "  strArrRecord.Length : " + strArrRecord.Length);

                // Lines of 10 characters or fewer, such as a blank line, are skipped instead of
                // being parsed as races.
                if (strArrRecord[i].Length > 10)
                {
                    string recorddata = strArrRecord[i];
                    string[] strRecord = null;

                    char[] splitchar = { ':' };

                    strRecord = recorddata.Split(splitchar);

                    // Field 0 is the race code and is parsed with int.Parse. A record whose first
                    // field is not a number throws FormatException, and the remaining records are
                    // then not shown.
                    setUIDataForEliminationGroupRACES_Quarter(int.Parse(strRecord[0]), group, strRecord);
                }
            }
        }
    }

    /// <summary>
    /// Fills the widgets of one race from a record laid out as [0] race code, [1]/[2] each side's
    /// playergroupcode, [3]/[4] names, [5]/[6] country resource paths, [7]/[8] unique ids, [9]
    /// risultato and [10]/[11] each side's result. At least twelve fields are needed because
    /// data[11] is logged first. The race code picks the widget number, and the local player's id
    /// decides which side is highlighted and playable.
    /// </summary>
    private void setUIDataForEliminationGroupRACES_Quarter(int __raceCode, string group, string[] data)
    {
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

        // Compared with data[7] first and data[8] second, so if both ids match it, the side-1
        // branch is taken.
        string myUniqueId = PlayerPrefs.GetString("MY_UNIQUE_IDENTIFIER");
        int risultato_1 = 0;
        string risultato_1_conv = string.Empty;
        int risultato_2 = 0;
        string risultato_2_conv = string.Empty;
        bool gara_gia_fatta_player_1 = false;
        bool gara_gia_fatta_player_2 = false;
        string raceCodePrefix = string.Empty;
        // Race codes map to widget numbers: 12 → _1_, 13 → _2_, 14 → _3_, 23 → _4_, 24 → _5_ and
        // 34 → _6_. This matches the BUTTON_PLAY_RACE numbering in the click handler. Codes
        // outside these six change nothing.
        switch (__raceCode)
        {
            case 12:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_1_";

                // Both side buttons of this race are looked up first. If a widget name is missing
                // from the scene, GameObject.Find returns null and the GetComponent call throws
                // NullReferenceException.
                UIButton _BUTTON_PLAY_RACE_1_1_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_1_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                // Declared in this case section, but all sections of a switch share one scope, so
                // the later cases assign and reuse this same variable. Moving or removing this
                // declaration stops them from compiling.
                UILabel LabelPlayerForRaces_winner_1_1;

                // The local player is side 1 of this race: their own label is highlighted and only
                // button 1 can become enabled.
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    // A positive result marks side 1 as already run: its sprite turns green and
                    // its button is not re-enabled. TryParse leaves 0 for non-numeric text, so "0"
                    // or "abc" both count as not run.
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    // The label text is the name followed by the raw result field in parentheses;
                    // for example, data[10] = "42" shows the name followed by "(42)".
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        // Yellow marks the local player's own side.
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    // Button 1 is enabled only for an unfinished run. Otherwise it keeps the
                    // disabled state set by setAllButtonDisabledForEliminationRaces at the start
                    // of this refresh.
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_1_1.isEnabled = true;
                    }
                    // The other side's button is always disabled, so the local player can only
                    // start their own side.
                    _BUTTON_PLAY_RACE_1_1_2.isEnabled = false;

                    // Stores "1" under MyEliminationRacesCode_12_POS, replacing the "0" written at
                    // the start of popolateEliminationRacesUI_Quarter.
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    // A winner is shown only when both results are positive, and the lower number
                    // wins. For example, 38 vs 41 shows name_1, 41 vs 38 shows name_2, and 40 vs
                    // 40 shows DRAW. If either result is 0, the winner label is left as it was.
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    // Mirror of the side-1 branch with the roles swapped: fields 11, 4 and 6
                    // describe the local side, and button 2 is the one that can become playable.
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    // Button 2 stays disabled when side 2's result is already positive.
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_1_2.isEnabled = true;
                    }
                    // Side 1's button is forced off, so only the local side can be started.
                    _BUTTON_PLAY_RACE_1_1_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    // The opponent's done sprite is coloured the same way, but it has no effect on
                    // any button.
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    // The local player is on neither side. Both sides are drawn without highlight,
                    // both buttons are disabled, and no POS key is written, so it stays "0".
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    // Both buttons are disabled for a spectator, whatever the results are.
                    _BUTTON_PLAY_RACE_1_1_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_1_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    // The same winner rule applies for a spectator: both results must be positive,
                    // the lower one wins, and equal results show DRAW.
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
            // Race 13 (slots 1 and 3) repeats race 12's three branches with widget number _2_. The
            // POS key written is MyEliminationRacesCode_13_POS.
            case 13:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_2_";

                // Separate button variables per case are needed, because names declared in one
                // case section would clash if reused in another.
                UIButton _BUTTON_PLAY_RACE_1_2_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_2_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_2_1.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_2_2.isEnabled = false;

                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    // Reuses the label variable declared in case 12. The winner widget name still
                    // ends in "_race_1", combined here with prefix _2_.
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_2_2.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_2_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    _BUTTON_PLAY_RACE_1_2_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_2_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
            // Race 14 (slots 1 and 4) follows the same rules with widget number _3_ and key
            // MyEliminationRacesCode_14_POS.
            case 14:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_3_";

                UIButton _BUTTON_PLAY_RACE_1_3_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_3_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_3_1.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_3_2.isEnabled = false;

                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_3_2.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_3_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    _BUTTON_PLAY_RACE_1_3_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_3_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
            // Race 23 (slots 2 and 3) follows the same rules with widget number _4_ and key
            // MyEliminationRacesCode_23_POS.
            case 23:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_4_";

                UIButton _BUTTON_PLAY_RACE_1_4_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_4_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_4_1.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_4_2.isEnabled = false;

                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_4_2.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_4_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    _BUTTON_PLAY_RACE_1_4_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_4_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
            // Race 24 (slots 2 and 4) follows the same rules with widget number _5_ and key
            // MyEliminationRacesCode_24_POS.
            case 24:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_5_";

                UIButton _BUTTON_PLAY_RACE_1_5_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_5_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_5_1.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_5_2.isEnabled = false;

                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_5_2.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_5_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    _BUTTON_PLAY_RACE_1_5_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_5_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
            // Race 34 (slots 3 and 4) follows the same rules with widget number _6_ and key
            // MyEliminationRacesCode_34_POS.
            case 34:
                gara_gia_fatta_player_1 = false;
                gara_gia_fatta_player_2 = false;
                raceCodePrefix = "_6_";

                UIButton _BUTTON_PLAY_RACE_1_6_1 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_1").GetComponent<UIButton>();
                UIButton _BUTTON_PLAY_RACE_1_6_2 = GameObject.Find("BUTTON_PLAY_RACE" + raceCodePrefix + group + "_2").GetComponent<UIButton>();
                if (myUniqueId == data[7])
                {
                    Debug.Log("---SONO PLAYER 1 ********");
                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_1 = true;
                    }

                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    if (!gara_gia_fatta_player_1)
                    {
                        _BUTTON_PLAY_RACE_1_6_1.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_6_2.isEnabled = false;

                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "1");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }


                else if (myUniqueId == data[8])
                {
                    //sono player 2
                    Debug.Log("---SONO PLAYER 2 ********");
                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                        gara_gia_fatta_player_2 = true;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    {
                        GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().color = Color.yellow;
                    }
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    //setto la gio della gara per il player 2
                    PlayerPrefs.SetString("MyEliminationRacesCode_" + __raceCode + "_POS", "2");
                    if (!gara_gia_fatta_player_2)
                    {
                        _BUTTON_PLAY_RACE_1_6_2.isEnabled = true;
                    }
                    _BUTTON_PLAY_RACE_1_6_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                else
                {
                    Debug.Log("---SONO PLAYER NESSUNO ********");

                    risultato_2_conv = data[11];
                    int.TryParse(risultato_2_conv, out risultato_2);
                    if (risultato_2 > 0)
                    {
                        GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_2").GetComponent<UISprite>().color = Color.green;
                    }
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UILabel>().text = data[4] + "(" + data[11] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_2").GetComponent<UITexture>().mainTexture = Resources.Load(data[6]) as Texture2D;

                    _BUTTON_PLAY_RACE_1_6_2.isEnabled = false;
                    _BUTTON_PLAY_RACE_1_6_1.isEnabled = false;

                    risultato_1_conv = data[10];
                    int.TryParse(risultato_1_conv, out risultato_1);
                    if (risultato_1 > 0) GameObject.Find("SpritePlayerForRacesDONE" + raceCodePrefix + group + "_1").GetComponent<UISprite>().color = Color.green;
                    GameObject.Find("LabelPlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UILabel>().text = data[3] + "(" + data[10] + ")";
                    GameObject.Find("TexturePlayerForRaces" + raceCodePrefix + group + "_1").GetComponent<UITexture>().mainTexture = Resources.Load(data[5]) as Texture2D;
                    LabelPlayerForRaces_winner_1_1 = GameObject.Find("LabelPlayerForRaces_winner" + raceCodePrefix + group + "_race_1").GetComponent<UILabel>();
                    if (risultato_1 > 0 && risultato_2 > 0)
                    {
                        if (risultato_1 < risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[3];
                        }
                        else if (risultato_1 > risultato_2)
                        {
                            LabelPlayerForRaces_winner_1_1.text = data[4];
                        }
                        else
                        {
                            LabelPlayerForRaces_winner_1_1.text = "DRAW";
                        }
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Disables the twelve quarter play buttons, two per race (_Q_1 for side 1, _Q_2 for side 2)
    /// across widget numbers 1 to 6. Every one of these names must exist in the scene, or
    /// GetComponent throws.
    /// </summary>
    private void setAllButtonDisabledForEliminationRaces()
    {
        GameObject.Find("BUTTON_PLAY_RACE_1_Q_1").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_2_Q_1").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_3_Q_1").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_4_Q_1").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_5_Q_1").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_6_Q_1").GetComponent<UIButton>().isEnabled = false;

        GameObject.Find("BUTTON_PLAY_RACE_1_Q_2").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_2_Q_2").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_3_Q_2").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_4_Q_2").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_5_Q_2").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("BUTTON_PLAY_RACE_6_Q_2").GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// Click handler for the quarter play buttons. It records which race is being played in
    /// BBStaticVariableTorneo and then loads a race level. Both side buttons of a race set the same
    /// race code, so the side is not taken from the button here.
    /// </summary>
    public void gotButtonClickFrom_WindowQUARTER_ROUND_RACES(GameObject _go)
    {

        // GetInt returns 0 for a missing key, so a tournament state that was never saved counts as
        // closed and the click does nothing.
        if (PlayerPrefs.GetInt("isTorneoOPEN") == 0)
        {
            return;
        }

        // Set before the switch, for any button name that reaches this point.
        BBStaticVariableTorneo.isATorneoRace = true;

        switch (_go.name)
        {
            // Button number n maps to the same race code as widget number n in
            // setUIDataForEliminationGroupRACES_Quarter; for example, BUTTON_PLAY_RACE_4_Q_2 gives
            // "23". The group is set to "Q" in every case.
            case "BUTTON_PLAY_RACE_1_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "12"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_1_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "12"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_2_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "13"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_2_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "13"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_3_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "14"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_3_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "14"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_4_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "23"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_4_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "23"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_5_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "24"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_5_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "24"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_6_Q_1": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "34"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
            case "BUTTON_PLAY_RACE_6_Q_2": BBStaticVariableTorneo.currentPlayingEliminationRaceCode = "34"; BBStaticVariableTorneo.currentPlayingEliminationRaceGROUP = "Q"; break;
        }                    

        //carico il livello di gara desert o village
        if (BBStaticVariable.currentLevelCourseIS_2D)
        {
            // 2D courses load desert_2d whatever currentLevelNAME_Code holds.
            BBStaticVariable.BBLoadlevel("desert_2d");
        }
        else
        {
            // Only codes 1 and 2 load a level. Any other value leaves the current scene loaded,
            // with the race code already set.
            if (BBStaticVariable.currentLevelNAME_Code == 1) BBStaticVariable.BBLoadlevel("desert");
            if (BBStaticVariable.currentLevelNAME_Code == 2) BBStaticVariable.BBLoadlevel("village");
        }
    }

    /// <summary>
    /// Sets isEnabled on every UIButton found under the controller's allWindowsRoot.
    /// GetComponentsInChildren without arguments skips inactive objects, so buttons in hidden
    /// windows keep their previous state.
    /// </summary>
    private void disableAllVisibleButtonsComplete(bool wantIsEnabled)
    {
        UIButton[] tempButtonArr = _BBTorneoController.allWindowsRoot.GetComponentsInChildren<UIButton>();
        foreach (UIButton g in tempButtonArr)
        {
            g.isEnabled = wantIsEnabled;
        }
    }
}
