/*
 * Trigger volume that tells the GameController to start or stop the race when a collider tagged
 * "PlayerTrigger" enters, depending on which Inspector flag is set on this instance.
 */
using UnityEngine;

public class BBStartEndingRaceController : MonoBehaviour {
    public bool isStartingGameTrigger = false;
    public bool isEndingGameTrigger = false;
    // Use this for initialization
    void Start() {


    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter(Collider other) {

        // Colliders with any other tag are ignored. If both flags are set, both messages are sent,
        // startRace first, then stopRace.
        if (other.tag == "PlayerTrigger") {
            Debug.Log("[BBStartEndingRaceController] other : " + other.tag + " - " + other.name + "  isStartingGameTrigger : " + isStartingGameTrigger);
            Debug.Log("[BBStartEndingRaceController] other : " + other.tag + " - " + other.name + "  isEndingGameTrigger : " + isEndingGameTrigger);

            if (isStartingGameTrigger) {
                GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
                gameControllerOBJ.SendMessage("startRace", SendMessageOptions.DontRequireReceiver);
            }

            if (isEndingGameTrigger) {
                GameObject gameControllerOBJ = GameObject.FindGameObjectWithTag("GameController");
                gameControllerOBJ.SendMessage("stopRace", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
