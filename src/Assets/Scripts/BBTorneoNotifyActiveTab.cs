/*
 * When its object becomes active, passes its window root and tab to the controller tagged
 * "GameController".
 */
using UnityEngine;

public class BBTorneoNotifyActiveTab : MonoBehaviour {
	
	public GameObject currentWindowRoot;
	public GameObject currentTAB;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnEnable(){
		GameObject.FindGameObjectWithTag("GameController").GetComponent<BBTorneoController>().gotTABActivation(currentWindowRoot, currentTAB);
	}
}
