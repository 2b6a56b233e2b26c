/*
 * Fetches and posts leaderboard scores over HTTP with WWW forms, and shows the world best in UI
 * labels found by name. getBestScoreMessage starts a coroutine whose colon-separated reply fills
 * the best fields, the label and a country texture, then clears them after 15 seconds.
 * postScoreMessage compares a new score with bestScore, counting a lower score as a record. It
 * then posts the player's name, score, country, device id and table, and the result is stored in
 * postScoreResult.
 */
using UnityEngine;
using System.Collections;

public class BBPostScore : MonoBehaviour {

	public string bestScore;
	public string bestNick;
	public string bestCountry;
	public string bestIniqueId;

	/// <summary>
	/// Set only after a post by a non-anonymous name completes; true only when the server replied
	/// exactly done.
	/// </summary>
	public bool postScoreResult=false;

	public string URLPostScore="http://www.scores.example/showjumpingtwo/postScore_dinamic.php";
	public string URLGetBestScore="http://www.scores.example/showjumpingtwo/getBestScore.php";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//method to get best score + nick + country
	public void getBestScoreMessage(string _table)
	{
		StartCoroutine(getBestScore(_table));
	}

	IEnumerator getBestScore(string _table)
	{
		string _url=URLGetBestScore;

		WWWForm form = new WWWForm();
		form.AddField("mytable", _table);

		WWW www = new WWW(_url, form);
		
		yield return www;



		// On a network error the label shows an error, and the GameController object gets
		// showStartRaceButton; the success path does not send that message.
		if (!string.IsNullOrEmpty (www.error)) {
			Invoke("hideWorldBestlabel",15);

			GameObject.Find("LabelBestData").GetComponent<UILabel>().text="[ERROR]Can't get world best Data";
			GameObject.FindGameObjectWithTag("GameController").SendMessage("showStartRaceButton",SendMessageOptions.DontRequireReceiver);
			
		} else {
			
			
			string worldBestValue =www.text;
			
			// Reply is score:nick:country:id, so 55.2:Rider:IT:7 gives bestScore 55.2 and
			// bestCountry IT; a reply with fewer than four parts throws at the indexing below.
			char[] splitchar = {':'};
			string[] newStrings = worldBestValue.Split(splitchar);
			
			
			bestScore=newStrings[0];
			bestNick=newStrings[1];
			bestCountry=newStrings[2];
			bestIniqueId=newStrings[3];
			
			
			Debug.Log("best score ************ "+(newStrings[0]));
			Debug.Log("best bestNick ************ "+(newStrings[1]));
			Debug.Log("best bestCountry ************ "+(newStrings[2]));
			Debug.Log("best bestIniqueId ************ "+(newStrings[3]));
			
			GameObject.Find("LabelBestData").GetComponent<UILabel>().text="World Best : "+bestNick+" - "+bestScore+" - "+bestCountry;
			
			Texture2D tex;
			// Country code names a texture under Resources, and XX, which PostScore sends when no
			// country is stored, loads the texture named NULL instead.
			if(bestCountry=="XX")
			{
				tex =Resources.Load("NULL") as Texture2D;
			}else{
				tex =Resources.Load(bestCountry) as Texture2D;
			}
			
			
			GameObject.Find("TextureWorldBest").GetComponent<UITexture>().mainTexture=tex;


		
		Invoke("hideWorldBestlabel",15);


		}//end else
		
	}//end method	
	
	
	void hideWorldBestlabel()
	{
		GameObject.Find("LabelBestData").GetComponent<UILabel>().text=string.Empty;
		GameObject.Find("TextureWorldBest").GetComponent<UITexture>().mainTexture=null;
	}
	
	/// <summary>
	/// Redraws the label and flag from the cached best fields without a network request.
	/// </summary>
	void showWorldBestlabel()
	{
		GameObject.Find("LabelBestData").GetComponent<UILabel>().text="World Best : "+bestNick+" - "+bestScore+" - "+bestCountry;
		Texture2D tex;
		if(bestCountry=="XX")
		{
			tex =Resources.Load("NULL") as Texture2D;
		}else{
			tex =Resources.Load(bestCountry) as Texture2D;
		}
		
		
		GameObject.Find("TextureWorldBest").GetComponent<UITexture>().mainTexture=tex;
		
		
	}



	//method to post Score
	public IEnumerator postScoreMessage(float score, string _table)
	{
		float bestS=0;


		if(string.IsNullOrEmpty(bestScore))
		{

			GameObject.Find("LabelBestData").GetComponent<UILabel>().text="Congratulations you reached the world record!!!";
			GameObject.Find("LabelBestData").GetComponent<UILabel>().color=Color.red;
		}else{
			bestS=float.Parse(bestScore);
			if(score<bestS)
			{
				GameObject.Find("LabelBestData").GetComponent<UILabel>().text="Congratulations you reached the world record!!!";
				GameObject.Find("LabelBestData").GetComponent<UILabel>().color=Color.red;
			}
		}
		yield return StartCoroutine(PostScore(PlayerPrefs.GetString("PlayerNickName"),score,_table));
	}

	IEnumerator PostScore(string name, float score,string _table)
	{
		// Names containing Anonymous post nothing and leave postScoreResult unchanged.
		if(name.Contains("Anonymous"))
		{
			
		}else{
			
			string uniqueID=SystemInfo.deviceUniqueIdentifier;
			string country=PlayerPrefs.GetString("countryCode");
			if(string.IsNullOrEmpty(country))
			{
				country="XX";
			}
			
			string newURL =URLPostScore;
			
			
			
			if(string.IsNullOrEmpty(newURL))
			{
				
				Debug.LogError("Error during post score url is NULL");
				yield break;
			}
			
			string _name=name;
			// The Anonymous check runs before this step, so an empty name is still posted, under
			// the name Anonymous.
			if(string.IsNullOrEmpty(_name))
			{
				_name="Anonymous";
			}
			
			string _score=score.ToString();
			Debug.Log("[PostScore][PostScore] name : score : country : URL "+_name+" - "+score+" - "+country+"-"+newURL+"-"+uniqueID+"-"+Application.loadedLevelName);
			
			
			WWWForm form = new WWWForm();
			form.AddField("name", _name);
			form.AddField("score", _score);
			form.AddField("country", country);
			form.AddField("uniqueid", uniqueID);
			form.AddField("mytable", _table);
			
			
			WWW www = new WWW(newURL,form);
			
			yield return www;
			
			// Any other reply, including empty text after a network error, counts as failure.
			if (www.text == "done")
			{
				print ("post score OK");
				postScoreResult=true;
				
			}
			else
			{
				print("There was an error posting the high score: " + www.error);
				postScoreResult=false;
				
			}
			
			
		}//not anonymous
	}
}
