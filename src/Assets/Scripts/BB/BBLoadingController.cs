/*
 * On start, loads the level named in BBStaticVariable.levelToLoad.
 */
using UnityEngine;

public class BBLoadingController : MonoBehaviour {
	
	void Start () {
		Application.LoadLevel(BBStaticVariable.levelToLoad);
	}
}
