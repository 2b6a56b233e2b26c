/*
 * Reports a ride through an obstacle, and a knocked bar, to the GameController by SendMessage.
 */
using UnityEngine;

public class raceRegularControl : MonoBehaviour {
	public bool useRaceController = true;
	public int idNumber = 0;

	//the player rides through the obstacle
	void OnTriggerEnter(Collider other) {
		// Only the PlayerTrigger child counts here, and it sends idNumber to gotRaceControl.
		if(other.tag == "PlayerTrigger" && useRaceController) {
			GameObject.FindGameObjectWithTag("GameController").SendMessage("gotRaceControl", idNumber, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//the player knocks the bar
	void OnCollisionEnter(Collision collision) {
		// A knocked bar messages the horse itself and, when one is found, the GameController with
		// gotPenalty.
		if(collision.gameObject.tag == "Player") {
			collision.gameObject.SendMessage("gotObstacleCollision", SendMessageOptions.DontRequireReceiver);
			GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
			if(gameControllerOBJ) {
				gameControllerOBJ.SendMessage("gotPenalty", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
