/*
 * Records the player's transform and horse animation state once per physics step into fixed-size
 * arrays, then replays either that local recording or a downloaded best run by writing the stored
 * values back onto the player. It moves the four arrays (position, rotation, horse state, jump
 * flag) to and from a web store through ES2Web. Upload and download each start one coroutine per
 * array, and each coroutine sets its own completion flag. A one-second repeating check waits for
 * all four flags, then cancels itself and messages the GameController; a failed transfer cancels
 * that check and messages the GameController at once. Start must run first, since it finds the
 * player and allocates every array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBRecordingSystem : MonoBehaviour {

    private BBNewHorseController _BBNewHorseController;
    public Transform playerToRecord;
    /// <summary>
    /// Local recording buffers, all indexed by the same recorded-step number; FixedUpdate fills
    /// them while recorData is set and uploadRecordedData sends them.
    /// </summary>
    private Vector3[] _tempPlayerPOS;
    private Quaternion[] _tempPlayerQUA;
    private HorseState[] _tempHorseState;
    private bool[] _tempIsJumping;
    /// <summary>
    /// Next slot to write in the local buffers. It stops advancing at arrayDimension, so at most
    /// that many physics steps are kept: 10000 steps at Unity's default 0.02 s fixed step is 200
    /// seconds.
    /// </summary>
    private int frameCounterRecord = 0;
    /// <summary>
    /// Read only in Start to size every buffer; changing it afterwards does not resize the arrays.
    /// </summary>
    public int arrayDimension = 10000;
    public bool recorData;
    public bool useData;
    public bool playWorldBest;
    /// <summary>
    /// Playback cursor shared by the local replay and the best-run replay.
    /// </summary>
    private int frameCounterUse = 0;
    /// <summary>
    /// Best-run buffers. Start allocates them at arrayDimension, but each successful download
    /// replaces its array with the one ES2 loads.
    /// </summary>
    private Vector3[] playerPOSWorldBest;
    private Quaternion[] playerQUAWorldBest;
    private HorseState[] playerHorseStateAWorldBest;
    private bool[] playerJumpStateAWorldBest;
    /// <summary>
    /// Set by each download coroutine on success; checkForDownloadBestPlayerData waits until all
    /// four are true.
    /// </summary>
    private bool GOTplayerPOSWorldBest = false;
    private bool GOTplayerQUAWorldBest = false;
    private bool GOTplayerHorseStateAWorldBest = false;
    private bool GOTplayerJumpStateAWorldBest = false;

    /// <summary>
    /// Per-array success flags for the upload side, polled by checkForUploadBestPlayerData.
    /// </summary>
    private bool GOTplayerPOSWorldBestUPLOAD = false;
    private bool GOTplayerQUAWorldBestUPLOAD = false;
    private bool GOTplayerHorseStateAWorldBestUPLOAD = false;
    private bool GOTplayerJumpStateAWorldBestUPLOAD = false;

    /// <summary>
    /// These make downloadRecordedData and uploadRecordedData act once per component. They are set
    /// when the transfers start, not when they succeed, and nothing here resets them.
    /// </summary>
    private bool downloadedData = false;
    private bool uploadedData = false;

    // Use this for initialization
    void Start() {
        // If no object has the Player tag, playerToRecord keeps its Inspector value; the next
        // lines read it either way.
        GameObject playerOBJ = GameObject.FindGameObjectWithTag("Player");
        if (playerOBJ)
            playerToRecord = playerOBJ.GetComponent<Transform>();

        _BBNewHorseController = playerToRecord.gameObject.GetComponent<BBNewHorseController>();

        _tempPlayerPOS = new Vector3[arrayDimension];
        _tempPlayerQUA = new Quaternion[arrayDimension];
        _tempHorseState = new HorseState[arrayDimension];
        _tempIsJumping = new bool[arrayDimension];


        playerPOSWorldBest = new Vector3[arrayDimension];
        playerQUAWorldBest = new Quaternion[arrayDimension];
        playerHorseStateAWorldBest = new HorseState[arrayDimension];
        playerJumpStateAWorldBest = new bool[arrayDimension];

    }

    /// <summary>
    /// Runs once per physics step, so one array slot equals one fixed step both when recording and
    /// when replaying, and replay speed matches recording speed.
    /// </summary>
    void FixedUpdate() {

        // Once the buffers are full, recording simply stops taking frames.
        if (recorData && frameCounterRecord < arrayDimension) {

            _tempPlayerPOS[frameCounterRecord] = playerToRecord.position;
            _tempPlayerQUA[frameCounterRecord] = playerToRecord.rotation;
            // The controller's state is cast into HorseState here and back to int on playback, so
            // the enum order below has to match the controller's numbering.
            _tempHorseState[frameCounterRecord] = (HorseState)_BBNewHorseController.horseState;
            _tempIsJumping[frameCounterRecord] = _BBNewHorseController.isJumping;

            frameCounterRecord++;
        }

        if (useData && frameCounterUse < arrayDimension) {

            // A slot holding Vector3.zero counts as empty, and the cursor only advances past slots
            // with a non-zero position. Fresh array slots are Vector3.zero, so playback goes no
            // further than the recorded frames.
            if (_tempPlayerPOS[frameCounterUse] != Vector3.zero) {

                playerToRecord.transform.position = _tempPlayerPOS[frameCounterUse];
                playerToRecord.transform.rotation = _tempPlayerQUA[frameCounterUse];
                _BBNewHorseController.setHorseState((int)_tempHorseState[frameCounterUse], _tempIsJumping[frameCounterUse]);

                frameCounterUse++;
            }
        }

        // Uses the same frameCounterUse as the local replay above, so both modes read from the
        // same position in their arrays.
        if (playWorldBest && frameCounterUse < arrayDimension) {

            if (playerPOSWorldBest[frameCounterUse] != Vector3.zero) {

                playerToRecord.transform.position = playerPOSWorldBest[frameCounterUse];
                playerToRecord.transform.rotation = playerQUAWorldBest[frameCounterUse];
                _BBNewHorseController.setHorseState((int)playerHorseStateAWorldBest[frameCounterUse], playerJumpStateAWorldBest[frameCounterUse]);

                frameCounterUse++;
            }
        }
    }

    /// <summary>
    /// Only sets the flag. frameCounterRecord is not reset here, so recording after a stopRecord
    /// continues after the earlier frames.
    /// </summary>
    private void startRecord() {
        recorData = true;
    }

    private void stopRecord() {

        Debug.Log("[BBRecordingSystem][stopRecord] frameCounterRecord : " + frameCounterRecord);

        recorData = false;

        // Ends any replay on the horse controller and takes it out of replay configuration before
        // normal control resumes.
        _BBNewHorseController.stopPlayingRecorded();
        _BBNewHorseController.configureForReply(false);
    }

    private void PlayRecordData() {
        // frameCounterUse is not reset, so replay continues from wherever the shared cursor
        // stands.
        useData = true;
        _BBNewHorseController.configureForReply(true);
    }

    private void PlayWorldBestRecordData() {

        // Clears recording so the best-run replay is not captured into the local buffers.
        recorData = false;
        Debug.Log("[BBRecordingSystem][PlayWorldBestRecordData]***********************");
        playWorldBest = true;

        _BBNewHorseController.configureForReply(true);
    }


    /// <summary>
    /// Polled once a second through InvokeRepeating from downloadRecordedData; it shows the
    /// play-best button only when all four downloads have succeeded.
    /// </summary>
    private void checkForDownloadBestPlayerData() {

        if (GOTplayerHorseStateAWorldBest && GOTplayerJumpStateAWorldBest && GOTplayerPOSWorldBest && GOTplayerQUAWorldBest) {


            // CancelInvoke matches by method name, so this string has to stay equal to the
            // method's name.
            CancelInvoke("checkForDownloadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showPlayBestPlayerButton", SendMessageOptions.DontRequireReceiver);

        }
    }


    /// <summary>
    /// Builds the shared tag from the best player's id and the table name, then starts the four
    /// downloads. For example, id "abc" and table "course1" give "abc_course1", and each coroutine
    /// appends its own suffix, such as "abc_course1_POS".
    /// </summary>
    public void downloadRecordedData(string tableName, string bestUniqueID, string _bestNick) {

        if (!downloadedData) {

            // First check runs one second after this call and then every second until one of the
            // paths above cancels it.
            InvokeRepeating("checkForDownloadBestPlayerData", 1.0f, 1.0f);

            string tempTag = bestUniqueID + "_" + tableName;

            StartCoroutine(DownloadArrayQuaternion(tempTag, _bestNick, tableName));
            StartCoroutine(DownloadArrayVector(tempTag, _bestNick, tableName));
            StartCoroutine(DownloadHorseStateVector(tempTag, _bestNick, tableName));
            StartCoroutine(DownloadJumpingState(tempTag, _bestNick, tableName));

            downloadedData = true;
        }
    }

    /// <summary>
    /// Polled once a second from uploadRecordedData; it shows the main-menu button once all four
    /// uploads report success.
    /// </summary>
    private void checkForUploadBestPlayerData() {

        if (GOTplayerHorseStateAWorldBestUPLOAD
            && GOTplayerJumpStateAWorldBestUPLOAD
            && GOTplayerPOSWorldBestUPLOAD
            && GOTplayerQUAWorldBestUPLOAD) {


            CancelInvoke("checkForUploadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showGoToMainMenuButton", SendMessageOptions.DontRequireReceiver);

        }
    }


    /// <summary>
    /// Tags the upload with this device's unique identifier, so a later downloadRecordedData given
    /// that identifier as bestUniqueID and the same table name reads back these files.
    /// </summary>
    public void uploadRecordedData(string tableName) {

        if (!uploadedData) {

            InvokeRepeating("checkForUploadBestPlayerData", 1.0f, 1.0f);

            string tempTag = SystemInfo.deviceUniqueIdentifier + "_" + tableName;

            // Sends the full buffers of arrayDimension entries, including the zero slots past
            // frameCounterRecord that playback treats as empty.
            StartCoroutine(UploadVectorArray(_tempPlayerPOS, tempTag));
            StartCoroutine(UploadQuaternionArray(_tempPlayerQUA, tempTag));
            StartCoroutine(UploadAniStateArray(_tempHorseState, tempTag));
            StartCoroutine(UploadJumpStateArray(_tempIsJumping, tempTag));

            uploadedData = true;
        }
    }

    /// <summary>
    /// Each upload coroutine appends its suffix to the tag, waits one second, and uploads to a web
    /// file named tag plus ".txt" under that same tag. On success it sets its flag. On error it
    /// stops the upload check and shows the main-menu button, so that button appears either after
    /// all four succeed or after any one fails.
    /// </summary>
    public IEnumerator UploadJumpStateArray(bool[] jumpState_, string _tag) {

        _tag += "_JUM";
        yield return new WaitForSeconds(1f);

        Debug.Log("UploadJumpStateArray : " + System.DateTime.Now);
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);
        yield return StartCoroutine(web.Upload<bool>(jumpState_));

        if (web.isError) {
            Debug.LogError(web.errorCode + ":" + web.error);
            CancelInvoke("checkForUploadBestPlayerData");
            GameObject.FindGameObjectWithTag("GameController").SendMessage("showGoToMainMenuButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            GOTplayerJumpStateAWorldBestUPLOAD = true;
        }

        Debug.Log("UploadJumpStateArray : " + System.DateTime.Now);
    }

    /// <summary>
    /// Same upload flow as the jump flags, for horse states with the "_ANI" suffix.
    /// </summary>
    public IEnumerator UploadAniStateArray(HorseState[] horseState_, string _tag) {

        _tag += "_ANI";
        yield return new WaitForSeconds(1f);

        Debug.Log("UploadAniStateArray : " + System.DateTime.Now);
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);
        yield return StartCoroutine(web.Upload<HorseState>(horseState_));

        if (web.isError) {
            Debug.LogError(web.errorCode + ":" + web.error);
            CancelInvoke("checkForUploadBestPlayerData");
            GameObject.FindGameObjectWithTag("GameController").SendMessage("showGoToMainMenuButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            GOTplayerHorseStateAWorldBestUPLOAD = true;
        }

        Debug.Log("UploadAniStateArray : " + System.DateTime.Now);
    }

    /// <summary>
    /// Same upload flow, for rotations with the "_QUA" suffix.
    /// </summary>
    public IEnumerator UploadQuaternionArray(Quaternion[] quatenion_, string _tag) {

        _tag += "_QUA";
        yield return new WaitForSeconds(1f);

        Debug.Log("UploadQuaternionArray : " + System.DateTime.Now);
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);
        yield return StartCoroutine(web.Upload<Quaternion>(quatenion_));

        if (web.isError) {
            Debug.LogError(web.errorCode + ":" + web.error);
            CancelInvoke("checkForUploadBestPlayerData");
            GameObject.FindGameObjectWithTag("GameController").SendMessage("showGoToMainMenuButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            GOTplayerQUAWorldBestUPLOAD = true;
        }

        Debug.Log("UploadQuaternionArray : " + System.DateTime.Now);
    }

    /// <summary>
    /// Same upload flow, for positions with the "_POS" suffix; it also logs the array length.
    /// </summary>
    public IEnumerator UploadVectorArray(Vector3[] vector3_, string _tag) {

        _tag += "_POS";
        yield return new WaitForSeconds(1f);

        Debug.Log("UploadVectorArray : " + System.DateTime.Now + "  : " + vector3_.Length);
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);
        yield return StartCoroutine(web.Upload<Vector3>(vector3_));

        if (web.isError) {
            Debug.LogError(web.errorCode + ":" + web.error);
            CancelInvoke("checkForUploadBestPlayerData");
            GameObject.FindGameObjectWithTag("GameController").SendMessage("showGoToMainMenuButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            GOTplayerPOSWorldBestUPLOAD = true;
        }

        Debug.Log("UploadVectorArray : " + System.DateTime.Now);
    }

    /// <summary>
    /// Posts the nickname and table name as form fields and only logs the response; nothing waits
    /// on this coroutine or reads its result.
    /// </summary>
    private IEnumerator deletePlayerData(string nick, string _tablename) {
        WWWForm form = new WWWForm();
        form.AddField("nickname", nick);
        form.AddField("tablename", _tablename);

        string _url = "http://www.replayserver.example/showjumpingtwo/delete_by_nick.php";

        WWW www = new WWW(_url, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogError("deletePlayerData ERROR : " + www.error);

        }
        else {
            Debug.Log("deletePlayerData SUCESS : " + www.text);
        }
    }

    /// <summary>
    /// Each download coroutine appends its suffix, downloads the tagged web file, and on success
    /// saves it locally as tag plus ".txt" and loads the array stored under that tag into the
    /// best-run field.
    /// </summary>
    public IEnumerator DownloadArrayQuaternion(string _tag, string _bestNick, string _tablename) {

        _tag += "_QUA";

        Debug.Log("DownloadArrayQuaternion START : " + System.DateTime.Now);
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);

        yield return StartCoroutine(web.Download());

        if (web.isError) {

            // For error code "05" it also starts deletePlayerData for the best player's nickname,
            // alongside the normal error handling below.
            if (web.errorCode == "05") {

                StartCoroutine(deletePlayerData(_bestNick, _tablename));
            }

            Debug.LogError("DownloadArrayQuaternion ERROR : " + web.errorCode + ":" + web.error);
            // Any failed download stops the download check, so the play-best button never appears;
            // the start-race button is shown instead.
            CancelInvoke("checkForDownloadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showStartRaceButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            Debug.Log(web.text);
            web.SaveToFile(_tag + ".txt");

            // The "?tag=" part of the ES2 path selects the entry saved under that tag inside the
            // local file just written.
            playerQUAWorldBest = ES2.LoadArray<Quaternion>(_tag + ".txt?tag=" + _tag);
            Debug.Log("DownloadArrayQuaternion SUCCESS : " + System.DateTime.Now + " tag : " + _tag);

            GOTplayerQUAWorldBest = true;

        }
    }

    /// <summary>
    /// Same download flow, for positions with the "_POS" suffix; the log reports the loaded length.
    /// </summary>
    public IEnumerator DownloadArrayVector(string _tag, string _bestNick, string _tablename) {

        Debug.Log("DownloadArrayVector START : " + System.DateTime.Now);
        _tag += "_POS";
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);

        yield return StartCoroutine(web.Download());

        if (web.isError) {

            if (web.errorCode == "05") {

                StartCoroutine(deletePlayerData(_bestNick, _tablename));
            }

            Debug.LogError("DownloadArrayVector ERROR : " + web.errorCode + ":" + web.error);
            CancelInvoke("checkForDownloadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showStartRaceButton", SendMessageOptions.DontRequireReceiver);
        }
        else {
            Debug.Log(web.text);
            web.SaveToFile(_tag + ".txt");
            playerPOSWorldBest = ES2.LoadArray<Vector3>(_tag + ".txt?tag=" + _tag);
            Debug.Log("DownloadArrayVector SUCCESS : " + System.DateTime.Now + " tag : " + _tag + " POS lenght " + playerPOSWorldBest.Length);

            GOTplayerPOSWorldBest = true;

        }

    }

    /// <summary>
    /// Same download flow, for horse states with the "_ANI" suffix.
    /// </summary>
    public IEnumerator DownloadHorseStateVector(string _tag, string _bestNick, string _tablename) {

        Debug.Log("DownloadHorseStateVector START : " + System.DateTime.Now);
        _tag += "_ANI";
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);

        yield return StartCoroutine(web.Download());

        if (web.isError) {

            if (web.errorCode == "05") {

                StartCoroutine(deletePlayerData(_bestNick, _tablename));
            }

            Debug.LogError("DownloadHorseStateVector ERROR : " + web.errorCode + ":" + web.error);
            CancelInvoke("checkForDownloadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showStartRaceButton", SendMessageOptions.DontRequireReceiver);
        }
        else {
            Debug.Log(web.text);
            web.SaveToFile(_tag + ".txt");

            playerHorseStateAWorldBest = ES2.LoadArray<HorseState>(_tag + ".txt?tag=" + _tag);
            Debug.Log("DownloadHorseStateVector SUCCESS : " + System.DateTime.Now + " tag : " + _tag);
            GOTplayerHorseStateAWorldBest = true;

        }
    }

    /// <summary>
    /// Same download flow, for jump flags with the "_JUM" suffix.
    /// </summary>
    public IEnumerator DownloadJumpingState(string _tag, string _bestNick, string _tablename) {

        Debug.Log("DownloadJumpingState START : " + System.DateTime.Now);
        _tag += "_JUM";
        string myURL = "http://www.replayserver.example/showjumpingtwo/ES2.php";
        myURL += "?webfilename=" + _tag + ".txt&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";

        ES2Web web = new ES2Web(myURL + "&tag=" + _tag);

        yield return StartCoroutine(web.Download());

        if (web.isError) {

            if (web.errorCode == "05") {

                StartCoroutine(deletePlayerData(_bestNick, _tablename));
            }
            Debug.LogError("DownloadJumpingState ERROR : " + web.errorCode + ":" + web.error);
            CancelInvoke("checkForDownloadBestPlayerData");
            GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
            gameControllerOBJ.SendMessage("showStartRaceButton", SendMessageOptions.DontRequireReceiver);

        }
        else {
            Debug.Log(web.text);
            web.SaveToFile(_tag + ".txt");

            playerJumpStateAWorldBest = ES2.LoadArray<bool>(_tag + ".txt?tag=" + _tag);
            Debug.Log("DownloadJumpingState SUCCESS : " + System.DateTime.Now + " tag : " + _tag);
            GOTplayerJumpStateAWorldBest = true;

        }
    }

    /// <summary>
    /// Recorded and replayed through int casts, so reordering these members changes which state a
    /// stored value maps to.
    /// </summary>
    public enum HorseState {
        gallop,
        trotto,
        walk,
        idle,
        walkBack
    }


}
