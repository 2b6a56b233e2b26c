/*
 * Drives a player-controlled horse built on a CharacterController and a legacy Animation
 * component. Awake and Start read PlayerPrefs and the loaded scene name to set gallop speed, race
 * mode, textures, turning input and animation wrap modes. Update then turns keyboard or touch
 * flags into a HorseState each frame, plays the matching clip, reports a numeric state to the
 * sound controller and moves the controller. The public mobileControl_ methods only raise or clear
 * flags that Update reads, so touch and keyboard share one path. Jumps slow Time.timeScale and end
 * through a delayed sendAnimEvent call that restores time scale, camera and the gallop clip.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BBHorseController : MonoBehaviour
{
	/// <summary>
	/// Gait states; Update maps the current one to an animation clip, a speed multiplier and a
	/// sound state (idle 0, walk/trot/walkBack 1, gallop 2).
	/// </summary>
	public enum HorseState
	{
		gallop,
		trotto,
		walk,
		idle,
		walkBack
	}

	/// <summary>
	/// Speed multipliers applied to a unit forward or back vector in Update, so they are world
	/// units per second for the CharacterController.
	/// </summary>
	public float speedwalk = 1f;
	public float speedTrotto = 3f;
	public float turningSpeed = 30f;  // speed for turning Transform
	public float gravity = 20f;       // for Chaarcater controller
	
    /// <summary>
    /// Indexed by fixed positions chosen from the stored horse or jockey name and by the stored
    /// skillValue; every index used must exist in the inspector array.
    /// </summary>
    public Texture[] horseTexture;
	public Texture[] jockerTexture;
	public Texture[] skillTexture;
    public UITexture textureSkill;
	public SkinnedMeshRenderer horseMesh;
	public SkinnedMeshRenderer jockeyMesh;
	
	/// <summary>
	/// Tap flags (jump, gallop, trot, walk) are one-shot: set by the mobileControl_ methods and
	/// cleared by Update when acted on. The pressed flags below stay true until the matching _OUT
	/// method clears them, acting like a held key.
	/// </summary>
	bool gotMobileTapForJump;
	bool gotMobileTapForGalop;
	bool gotMobileTapForTrot;
	bool gotMobileTapForWalk;
	bool gotMobilePressedForGoForward;
	bool gotMobilePressedForGoBack;
	bool gotMobilePressedForGoDX;
    bool gotMobilePressedForGoSX;
	/// <summary>
	/// Set from outside this class; while true, forward input is cancelled and only backing up
	/// moves the horse.
	/// </summary>
	public bool inRestrictedArea;

	private Vector3 moveDirection = Vector3.zero; // for character controller
	
	public BBsoundController _BBsoundController;
	public GameObject cameraOnBoard_1;
	public GameObject cameraOnBoardEndRace;
	public Camera cameraFollowEsternal;
	
	public HorseState horseState;
    /// <summary>
    /// Records that the rider has picked a gait, so starting from idle resumes lastHorseStateSaved
    /// instead of defaulting to walk.
    /// </summary>
    private bool settedHorseState = false;
    private HorseState lastHorseStateSaved;
	
	/// <summary>
	/// Clip played whenever Update asks for idle; setCurrentIdleState swaps it every 5 seconds.
	/// </summary>
	private string currentIdleAnim = "idlefermo";
	
	/// <summary>
	/// True from a jump or kick until sendAnimEvent fires; while set, the gait switch is skipped
	/// and movement is forced forward.
	/// </summary>
	bool isJumping;
	
	private CharacterController controller;

	/// <summary>
	/// Blocks default cross-fades for 0.15 s after HitRight/HitLeft so the per-frame gait clip does
	/// not cut the hit off.
	/// </summary>
	private bool isHittingLateral = false;

	/// <summary>
	/// Gate on all movement; false keeps the horse idle and moving by a zero vector. Set through
	/// setCanMoveAtStart in Start or through canMoveControl.
	/// </summary>
	private bool canMove = false;
	
	public bool useAccelerometer = true;
    public UILabel LabelHorsename;
    public UILabel LabelJockerName;

    private string urlPrefix = "http://www.horse-assets.example/showjumping/";
	
	public bool is2DRace; // used for DUEDI!!
    private UISprite SpritePenalityInfo;
	public bool useLikeMultiplayer;
	public bool gotJumpForFake;
	public bool setCanMoveAtStart;
	public bool useDefaultTexture;

    /// <summary>
    /// currentSpeedGallop is the base gallop speed worked out in Awake; speedGallop is the live
    /// value, lowered by gotObstacleCollision and restored from the base by resetSpeed.
    /// </summary>
    float currentSpeedGallop = 6f;
    public float speedGallop = 6f;

	/// <summary>
	/// Coroutine that sets horse, jockey and saddle textures in turn, waiting on each download
	/// before moving on. For each part, a saved flag of 1 means download a per-player image named
	/// from the stored unique identifier; a failed horse or jockey download falls back to the
	/// built-in texture picked by stored name, while a failed saddle download leaves the saddle as
	/// it is.
	/// </summary>
	IEnumerator setPlayerTextureForCustom()
	{
		string _url = string.Empty;
        int custHorse = 0;
        try
        {
            custHorse = PlayerPrefs.GetInt("savedHORSESuccess");
        }
        catch(Exception ex)
        {
            print("*****EXCEPTION****** customHorse ******** " + ex.Message);    
        }
    // GetInt returns 0 for a missing key, so a player who never saved a custom horse goes straight
    // to the built-in mapping.
    if(custHorse==1)
        {
            _url = urlPrefix + PlayerPrefs.GetString("uniqueIdentifier") + "_horse.jpg";
			Debug.Log("[setPlayerTextureForCustom][customHorse]_url : " + _url);
            WWW www = new WWW(_url);
			yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                print("*****  www.error  ****** customHorse ******** " + www.error);
                // Seven horse names share four textures: the last three reuse indices 0, 1 and 2.
                // A name matching none leaves the material unchanged.
                string _ch = PlayerPrefs.GetString("currentHORSE");
			    if (_ch == "SUGAR")
			    {
				    horseMesh.material.mainTexture = horseTexture[0];
			    }
			    if (_ch == "CHEYENNE")
			    {
				    horseMesh.material.mainTexture = horseTexture[1];
			    }
			    if (_ch == "BANDIT")
			    {
				    horseMesh.material.mainTexture = horseTexture[2];
			    }
                if (_ch == "APACHE")
                {
                    horseMesh.material.mainTexture = horseTexture[3];
                }
                if (_ch == "JACKPOT")
                {
                    horseMesh.material.mainTexture = horseTexture[0];
                }
                if (_ch == "GARABINE")
                {
                    horseMesh.material.mainTexture = horseTexture[1];
                }
                if (_ch == "VICTORIO")
                {
                    horseMesh.material.mainTexture = horseTexture[2];
                }
            }
            else
            {
			    horseMesh.material.mainTexture = www.texture;   
		    }
	    }
        else
        {
            string _ch = PlayerPrefs.GetString("currentHORSE");
            if (_ch == "SUGAR")
            {
                horseMesh.material.mainTexture = horseTexture[0];
            }
            if (_ch == "CHEYENNE")
            {
                horseMesh.material.mainTexture = horseTexture[1];
            }
            if (_ch == "BANDIT")
            {
                horseMesh.material.mainTexture = horseTexture[2];
            }
            if (_ch == "APACHE")
            {
                horseMesh.material.mainTexture = horseTexture[3];
            }
            if (_ch == "JACKPOT")
            {
                horseMesh.material.mainTexture = horseTexture[0];
            }
            if (_ch == "GARABINE")
            {
                horseMesh.material.mainTexture = horseTexture[1];
            }
            if (_ch == "VICTORIO")
            {
                horseMesh.material.mainTexture = horseTexture[2];
            }
        }

        int custJokey = 0;
        try
        {
            custJokey = PlayerPrefs.GetInt("savedJOKEYSuccess");
        }
        catch(Exception ex)
        {
            print("*****EXCEPTION****** custJokey ******** " + ex.Message);    
        }
        if(custJokey == 1)
        {
            _url = urlPrefix + PlayerPrefs.GetString("uniqueIdentifier") + "_jokey.jpg";
			Debug.Log("[setPlayerTextureForCustom][customJokey]_url : " + _url);
            WWW www = new WWW(_url);
            yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
                print("*****  www.error  ****** customJokey ******** " + www.error);
                // The three stored jockey names map to jockerTexture 0 to 2; any other value keeps
                // the current texture.
                string _cj = PlayerPrefs.GetString("currentJOCKER");
			    if (_cj == "GARY")
			    {
				    jockeyMesh.material.mainTexture = jockerTexture[0];
			    }
			    if (_cj == "DAMIEN")
			    {
				    jockeyMesh.material.mainTexture = jockerTexture[1];
			    }
			    if (_cj == "RYAN")
			    {
				    jockeyMesh.material.mainTexture = jockerTexture[2];
			    }
		    }
			else
			{
			    jockeyMesh.material.mainTexture = www.texture;
		    }
        }
	    else
	    {
            string _cj = PlayerPrefs.GetString("currentJOCKER");
            if (_cj == "GARY")
            {
                jockeyMesh.material.mainTexture = jockerTexture[0];
            }
            if (_cj == "DAMIEN")
            {
                jockeyMesh.material.mainTexture = jockerTexture[1];
            }
            if (_cj == "RYAN")
            {
                jockeyMesh.material.mainTexture = jockerTexture[2];
            }
        }

        int custSadle = 0;
        try
        {
            custSadle = PlayerPrefs.GetInt("savedSADLESuccess");
        }
        catch (Exception ex)
        {
            print("*****EXCEPTION****** custSadle ******** " + ex.Message);
        }
        if (custSadle == 1)
        {
            _url = urlPrefix + PlayerPrefs.GetString("uniqueIdentifier") + "_sadle.jpg";
            Debug.Log("[setPlayerTextureForCustom][customSadòe]_url : " + _url);
            WWW www = new WWW(_url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                print("*****  www.error  ****** customSadle ******** " + www.error);
            }
            else
            {
                // The saddle renderer is looked up by scene object name only after a successful
                // download, so an object named Sadle1 must exist at that moment.
                SkinnedMeshRenderer sadleMesh = GameObject.Find("Sadle1").GetComponent<SkinnedMeshRenderer>();
                sadleMesh.material.mainTexture = www.texture;
            }
        }
	}

	/// <summary>
	/// If any of the three custom flags is 1, textures are left to the coroutine (which handles
	/// both custom and built-in cases per part) and only labels and the skill icon are set here;
	/// otherwise horse and jockey textures are mapped at once from the stored names.
	/// </summary>
	void setPlayertexure()
	{
        Debug.Log("---------savedHORSESuccess-------------> : " + PlayerPrefs.GetInt("savedHORSESuccess"));
        if ( PlayerPrefs.GetInt("savedHORSESuccess") == 1
            || PlayerPrefs.GetInt("savedJOKEYSuccess") == 1
            || PlayerPrefs.GetInt("savedSADLESuccess") == 1 )
		{
			StartCoroutine (setPlayerTextureForCustom());
			
			// setting the horse and jockey labels
			string _cHorse = PlayerPrefs.GetString("currentHORSE");
			string _cJockey = PlayerPrefs.GetString ("currentJOCKER");
			
			if(LabelJockerName)
				LabelJockerName.text = _cJockey;
			
			if(LabelHorsename)
				LabelHorsename.text = _cHorse;

            // skillValue is used directly as an index, so it must lie within skillTexture's
            // length; a missing key reads as 0.
            if( textureSkill )
                textureSkill.mainTexture = skillTexture[PlayerPrefs.GetInt("skillValue")];
		}
		else
		{
			string _ch = PlayerPrefs.GetString("currentHORSE");
		    if (_ch == "SUGAR")
		    {
			    horseMesh.material.mainTexture = horseTexture[0];
		    }
		    if (_ch == "CHEYENNE")
		    {
			    horseMesh.material.mainTexture = horseTexture[1];
		    }
		    if (_ch == "BANDIT")
		    {
			    horseMesh.material.mainTexture = horseTexture[2];
		    }

            if (_ch == "APACHE")
            {
                horseMesh.material.mainTexture = horseTexture[3];
            }
            if (_ch == "JACKPOT")
            {
                horseMesh.material.mainTexture = horseTexture[0];
            }
            if (_ch == "GARABINE")
            {
                horseMesh.material.mainTexture = horseTexture[1];
            }
            if (_ch == "VICTORIO")
            {
                horseMesh.material.mainTexture = horseTexture[2];
            }
        
		    string _cj = PlayerPrefs.GetString("currentJOCKER");
		    if (_cj == "GARY")
		    {
			    jockeyMesh.material.mainTexture = jockerTexture[0];
		    }
		    if (_cj == "DAMIEN")
		    {
			    jockeyMesh.material.mainTexture = jockerTexture[1];
		    }
		    if (_cj == "RYAN")
		    {
			    jockeyMesh.material.mainTexture = jockerTexture[2];
		    }

            if (LabelJockerName)
                LabelJockerName.text = _cj;

            if (LabelHorsename)
                LabelHorsename.text = _ch;

            if( textureSkill )
                textureSkill.mainTexture = skillTexture[PlayerPrefs.GetInt("skillValue")];
				
			Debug.Log("PlayerPrefs.GetInt(skillValue)***************************** " + PlayerPrefs.GetInt("skillValue"));
        }
	}
	
	
	void stopHitLateral()
	{
		isHittingLateral = false;
	}
	
	void setCurrentIdleState ()
	{
		// Random.Range with int arguments excludes the upper bound, so rand is 0 to 3 and each of
		// the four idle clips is equally likely.
		int rand = UnityEngine.Random.Range(0,4);
		if(rand == 0)
		{
			currentIdleAnim = "idlefermo";
		}
		else if(rand == 1)
		{
			currentIdleAnim = "IdleMuoveTesta";
		}
		else if(rand == 2)
		{
			currentIdleAnim = "idleGrattaConPiede";
		}
		else if(rand == 3)
		{
			currentIdleAnim = "idleIrrequieto";
		}
	}
	
	/// <summary>
	/// Animation dispatcher that Update calls every frame with the clip for the current gait.
	/// </summary>
	void playAmination (string anim)
	{
		switch (anim)
		{
		// Jump and kick clips are cross-faded directly by Update; here they only set sound state
		// 3.
		case "jump" :
			_BBsoundController.horseState = 3;
			break;
			
		case "doppioKickDietro" :
			_BBsoundController.horseState = 3;
			break;
			
		case "HitRight" :
			GetComponent<Animation> ().CrossFade (anim);
			isHittingLateral = true;
			Invoke("stopHitLateral",0.15f);
			break;
			
		case "HitLeft" :
			GetComponent<Animation> ().CrossFade (anim);
			isHittingLateral = true;
			Invoke("stopHitLateral",0.15f);
			break;
			
		// Any idle name plays whichever idle is current, so a new choice from setCurrentIdleState
		// shows on the next frame.
		case "idlefermo" :
			GetComponent<Animation> ().CrossFade (currentIdleAnim);
			break;
			
		case "IdleMuoveTesta" :
			GetComponent<Animation> ().CrossFade (currentIdleAnim);
			break;
			
		case "idleGrattaConPiede" :
			GetComponent<Animation> ().CrossFade (currentIdleAnim);
			break;
			
		case "idleIrrequieto" :
			GetComponent<Animation> ().CrossFade (currentIdleAnim);
			break;
		
		// Gait clips are skipped while a lateral hit plays; once stopHitLateral clears the flag,
		// the next frame's call resumes the gait.
		default :
			if(!isHittingLateral)
				GetComponent<Animation> ().CrossFade (anim);
			break;
		}
	}
	
	/// <summary>
	/// Ends a jump or kick through the Invoke scheduled in Update: restores the external camera
	/// outside 2D races, resets time scale to 1 and returns to the gallop clip even if the horse
	/// was trotting or walking before.
	/// </summary>
	void sendAnimEvent ()
	{
		if(is2DRace)
		{
			
		}
		else
		{
			cameraFollowEsternal.enabled = true;
			
			cameraOnBoard_1.SetActive(false);
		}
		Time.timeScale = 1f;
		GetComponent<Animation> ().CrossFade ("gallop");
		isJumping = false;
	}

	/// <summary>
	/// Overrides the inspector turning speed and derives gallop speed from the stored training
	/// level of the current horse.
	/// </summary>
	void Awake ()
	{
        turningSpeed = 30f;

        string _ch = PlayerPrefs.GetString("currentHORSE");
        // trainLevel is a float, so the division is not truncated: level 50 gives 5 + 0.5 = 5.5,
        // exactly 100 gives 6, and 250 gives 5 + 2.5 = 7.5.
        float trainLevel = PlayerPrefs.GetInt(_ch + "_TRAIN_Level");
        if (trainLevel < 100)
            currentSpeedGallop = 5f + trainLevel / 100;
        else if (trainLevel > 100)
            currentSpeedGallop = 5f + (trainLevel / 100);
        else
            currentSpeedGallop = 6f;

        Debug.Log("-------------currentSpeedGallop------------>> " + "currentSpeedGallop : " + currentSpeedGallop + " trainLevel : " + trainLevel);
        speedGallop = currentSpeedGallop;

		
		// Scene-name checks switch modes: 2D races lock movement and cancel setCanMoveAtStart,
		// local multiplayer turns on the flag that records jumps in gotJumpForFake, and the horse
		// selection scene keeps default textures.
		if(Application.loadedLevelName.Contains("DUEDI"))
		{
			is2DRace = true;
			setCanMoveAtStart = false;
			canMove = false;
		}
		
		if(Application.loadedLevelName.Contains("localMultiplayer"))
		{
			useLikeMultiplayer = true;
		}
		
		if(Application.loadedLevelName.Contains("chooseHorse"))
		{
			useDefaultTexture = true;
		}
		
		controller = GetComponent<CharacterController> ();
	}

    
	
	/// <summary>
	/// Runs after Awake, so the scene-based flags it reads (setCanMoveAtStart, useDefaultTexture,
	/// is2DRace) are already set.
	/// </summary>
	void Start ()
	{
		// The object tagged MainCamera must carry both Camera and BBsoundController; this camera
		// is the one jumps disable and sendAnimEvent re-enables.
		GameObject _mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		_BBsoundController = _mainCamera.GetComponent<BBsoundController>();
		
		cameraFollowEsternal = _mainCamera.GetComponent<Camera>();
		
		if(setCanMoveAtStart)
			canMove = true;
		
		GameObject _infoSprite = GameObject.Find("SpritePenalityInfo");
		if(_infoSprite)
		{
			SpritePenalityInfo = _infoSprite.GetComponent<UISprite>();
		}
		
		// set textures come da PlayerPref
		if(!useDefaultTexture)
			setPlayertexure();

		if(!is2DRace)
		{
            Debug.Log("useAccelerometer : " + PlayerPrefs.GetInt("wantUseTiltToRotate"));
			useAccelerometer = (PlayerPrefs.GetInt("wantUseTiltToRotate") == 1);
			// With tilt steering the on-screen turn buttons are hidden and turning drops from 30
			// to 20 degrees per second; if Find returns null, SetActive throws and the catch only
			// logs it.
			if(useAccelerometer == true)
			{
				try
				{
				    GameObject.Find("ButtonDX").SetActive(false);
				    GameObject.Find("ButtonSX").SetActive(false);
				}
				catch(Exception ex)
				{
				    print("*****EXCEPTION****** useAccelerometer ******** " + ex.Message);    
				}
				turningSpeed = 20f;
			}
		}

		// Re-rolls the idle clip every 5 seconds, starting 5 seconds after Start.
		InvokeRepeating ("setCurrentIdleState",5f,5f);

		// Gait clips loop because Update cross-fades them every frame; one-shot clips play once,
		// and the kick clip runs at half speed.
		GetComponent<Animation> () ["idlefermo"].wrapMode = WrapMode.Loop;
		GetComponent<Animation> () ["Trot"].wrapMode = WrapMode.Loop;
		GetComponent<Animation> () ["walk"].wrapMode = WrapMode.Loop;
		GetComponent<Animation> () ["gallop"].wrapMode = WrapMode.Loop;
		GetComponent<Animation> () ["WalkBack"].wrapMode = WrapMode.Loop;
		GetComponent<Animation> () ["HitRight"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["HitLeft"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["jump"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["IdleMuoveTesta"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["idleGrattaConPiede"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["idleIrrequieto"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["doppioKickDietro"].wrapMode = WrapMode.Once;
		GetComponent<Animation> () ["doppioKickDietro"].speed = 0.5f;

		horseState = HorseState.idle;
	}
	
    /// <summary>
    /// Per-frame order matters: gait selection, turning, move direction, restricted-area and idle
    /// rules, the canMove override, then the gait switch sets speed and clip before the controller
    /// moves; jump input is read last, so it changes movement from the next frame.
    /// </summary>
    void Update()
    {
		// Keys 1, 2 and 3 (or the matching taps) pick walk, trot and gallop and remember the
		// choice for when the horse next starts from idle.
		if(Input.GetKeyDown(KeyCode.Alpha1) || gotMobileTapForWalk)
		{
			gotMobileTapForWalk = false;
			horseState = HorseState.walk;
            settedHorseState = true;
            lastHorseStateSaved = HorseState.walk;
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha2) || gotMobileTapForTrot)
		{
			gotMobileTapForTrot = false;
			horseState = HorseState.trotto;
			settedHorseState = true;
            lastHorseStateSaved = HorseState.trotto;
		}

        if (Input.GetKeyDown(KeyCode.Alpha3) || gotMobileTapForGalop)
		{
			gotMobileTapForGalop = false;
			horseState = HorseState.gallop;
			settedHorseState = true;
            lastHorseStateSaved = HorseState.gallop;
		}

		if(!is2DRace)
		{
			if(useAccelerometer)
			{
				// Any nonzero tilt turns at full turningSpeed, with no scaling by tilt amount.
				// Turning needs controller speed above 0.5 so a standing horse cannot spin, and
				// tilt turning also pauses during a jump.
				if(Input.acceleration.x < 0)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						if(!isJumping)
							transform.Rotate(Vector3.down * turningSpeed * Time.deltaTime);
					}
				}
				
				if(Input.acceleration.x > 0)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						if(!isJumping)
							transform.Rotate(Vector3.up * turningSpeed * Time.deltaTime);
					}
				}
			}
			else
			{
				// Button or arrow steering uses the same 0.5 speed threshold but keeps turning
				// during jumps.
				if (Input.GetKey (KeyCode.LeftArrow) || gotMobilePressedForGoSX)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						transform.Rotate (Vector3.down * turningSpeed * Time.deltaTime);
					}
				}

				if (Input.GetKey (KeyCode.RightArrow) || gotMobilePressedForGoDX)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						transform.Rotate (Vector3.up * turningSpeed * Time.deltaTime);
					}
				}
			}
		}

		// setting move direction
		if(isJumping)
		{
			// During a jump the horse moves forward whatever the input.
			moveDirection = new Vector3(0,0,1); // obtionly increasing z position
		}		
		else if(is2DRace)
		{
			// Raising the gallop tap flag every frame makes the next frame's gait block select
			// gallop, so a 2D race runs at gallop without input.
			gotMobileTapForGalop = true;
			moveDirection = new Vector3(0,0,1); // obtionly increasing z position
		}
		else
		{
			// Touch buttons take priority over the keyboard axis; forward wins if both are held.
			if(gotMobilePressedForGoForward)
				moveDirection = new Vector3(0,0,1); // obtionly increasing z position
			else if(gotMobilePressedForGoBack)
				moveDirection = new Vector3(0,0,-1);
			else
				moveDirection = new Vector3(0,0,Input.GetAxis("Vertical"));
		}
		
		// In a restricted area forward input becomes zero while the state is left as it was, so
		// the gait clip keeps playing without movement; backing up still works.
		if(inRestrictedArea)
		{
			if(moveDirection.z < 0)
			{
				horseState = HorseState.walkBack;
				moveDirection = new Vector3(0,0,-1);
			}
			else
			{
				moveDirection = new Vector3(0,0,0);
			}
		}
		else
		{
			// Forward input changes the state only from idle, so an ongoing trot or gallop
			// persists; zero input returns to idle.
			if(moveDirection.z > 0)
			{
				if(horseState == HorseState.idle)
				{
                    if (!settedHorseState)
                    {
                        horseState = HorseState.walk;
                    }
                    else
                    {
                        horseState = lastHorseStateSaved;
                    }
				}
			}
			else if(moveDirection.z < 0)
			{
				horseState = HorseState.walkBack;
			}
			else
			{
				horseState = HorseState.idle;
			}
		}

		// Applied after all input rules so a locked horse stays idle whatever was pressed.
		if(!canMove)
			horseState = HorseState.idle;
		
		// Converts the local forward/back vector to world space using the horse's current rotation
		// before scaling.
		moveDirection = transform.TransformDirection (moveDirection);
		float _speedMultiplier = 0f;

		// Example: at gallop with trainLevel 50, speedGallop is 5.5, so the unit world vector
		// becomes length 5.5 and Move covers 5.5 × deltaTime units this frame.
		if (!isJumping)
		{
			switch (horseState)
			{
			case HorseState.idle:
				playAmination ("idlefermo");
				if(_BBsoundController)
					_BBsoundController.horseState = 0;
				break;
				
			case HorseState.walk:
				_speedMultiplier = speedwalk;
				if(_BBsoundController)
				    _BBsoundController.horseState = 1;
			    playAmination ("walk");
				break;
				
			case HorseState.trotto:
			    playAmination ("Trot");
				_speedMultiplier = speedTrotto;
				if(_BBsoundController)
					_BBsoundController.horseState = 1;
				break;
				
			case HorseState.gallop:
				playAmination ("gallop");
				_speedMultiplier = speedGallop;
				if(_BBsoundController)
					_BBsoundController.horseState = 2;
				break;
				
			case HorseState.walkBack:
			    playAmination ("WalkBack");
				_speedMultiplier = speedwalk;
				if(_BBsoundController)
					_BBsoundController.horseState = 1;
				break;
			}
		}
		else
		{
			// While jumping, gallop or trot carry on at gallop speed; a kick from walk, idle or
			// walkBack moves forward at 1 unit per second.
			if(horseState == HorseState.gallop || horseState == HorseState.trotto)
			{
				if(_BBsoundController)
					_BBsoundController.horseState = 3;
				_speedMultiplier = speedGallop;
			}
			else
				_speedMultiplier = 1f;
		}
		moveDirection *= _speedMultiplier;
		
		if(canMove)
		    controller.Move(moveDirection * Time.deltaTime);
		else
		{
			moveDirection = Vector3.zero;
		    controller.Move(moveDirection * Time.deltaTime);
		}
		
		// Jump input: 2D races just consume the tap; otherwise the on-board camera replaces the
		// external one and time slows to 0.6.
		if(Input.GetKeyDown(KeyCode.Space) || gotMobileTapForJump)
		{
			if(is2DRace)
			{
				gotMobileTapForJump = false;
				return;
			}
			else
			{
				if(useLikeMultiplayer)
                    gotJumpForFake = true;
				gotMobileTapForJump = false;
				cameraFollowEsternal.enabled = false;
				
				cameraOnBoard_1.SetActive(true);
		
			}
			
			Time.timeScale = 0.6f;
			// Cancelling first keeps a single pending end-of-jump call, so a repeat press restarts
			// the timer instead of ending the new jump early.
			CancelInvoke("sendAnimEvent");
			if (horseState == HorseState.gallop || horseState == HorseState.trotto)
			{
				GetComponent<Animation> ().CrossFade ("jump");
				
				// Invoke delays run in scaled time, so at a time scale of 0.6 the 1.15 s jump
				// lasts about 1.9 real seconds and the 2.3 s kick about 3.8.
				Invoke ("sendAnimEvent", 1.15f);
				isJumping = true;
			}	
			else
			{
				// Only gallop or trot produce a jump; from any other state the horse kicks
				// instead, with its speed reset to half before each play.
				GetComponent<Animation> () ["doppioKickDietro"].speed = 0.5f;
				GetComponent<Animation> ().CrossFade ("doppioKickDietro");
				
				Invoke ("sendAnimEvent", 2.3f);
				isJumping = true;
			}
		}
		
	}
	
	/// <summary>
	/// Each tap handler raises a one-shot flag that Update clears when it acts on it.
	/// </summary>
	public void mobileControl_JUMP()
	{
		gotMobileTapForJump = true;
	}
	
	public void mobileControl_WALK()
	{
		gotMobileTapForWalk = true;
	}
	
    
	public void mobileControl_TROTTO()
	{
		gotMobileTapForTrot = true;
	}
	
	public void mobileControl_GALOPPO()
	{
		gotMobileTapForGalop = true;
	}
    
    
	
	/// <summary>
	/// Press/release pairs: the flag stays set from the press until its _OUT call, acting as a held
	/// key.
	/// </summary>
	public void mobileControl_GO_FORWARD()
	{
		gotMobilePressedForGoForward = true;
	}
	
	public void mobileControl_GO_FORWARD_OUT()
	{
		gotMobilePressedForGoForward = false;
	}
	
	public void mobileControl_BACK()
	{
		gotMobilePressedForGoBack = true;
	}
	
	public void mobileControl_BACK_OUT()
	{
		gotMobilePressedForGoBack = false;
	}
	
	public void mobileControl_GO_DX()
	{
		gotMobilePressedForGoDX = true;
	}
	
	public void mobileControl_GO_DX_OUT()
	{
		gotMobilePressedForGoDX = false;
	}
	
	public void mobileControl_GO_SX()
	{
		gotMobilePressedForGoSX = true;
	}
	
	public void mobileControl_GO_SX_OUT()
	{
		gotMobilePressedForGoSX = false;
	}
	
	/// <summary>
	/// Sets the movement gate; while false, Update forces idle and a zero move.
	/// </summary>
	void canMoveControl( bool _canMove )
	{
		canMove = _canMove;
	}

	/// <summary>
	/// Restores the base gallop speed from Awake and turns the penalty indicator green.
	/// </summary>
	void resetSpeed()
	{
        speedGallop = currentSpeedGallop;
		SpritePenalityInfo.color = Color.green;
	}
	
	/// <summary>
	/// Drops gallop speed to 5 and shows red for 6 seconds before resetSpeed restores it; with
	/// trainLevel 50 the gallop falls from 5.5 to 5.
	/// </summary>
	void gotObstacleCollision()
	{
		SpritePenalityInfo.color = Color.red;
		speedGallop = 5f;
		Invoke("resetSpeed",6f);
	}
    
	/// <summary>
	/// Rebinds camera and sound controller to the given object and re-fetches the
	/// CharacterController; if no skill texture is assigned, it looks for a scene object named
	/// TextureSKILL and applies the stored skill icon.
	/// </summary>
	void setCameraFollowEsternal(GameObject cam)
	{
		cameraFollowEsternal = cam.GetComponent<Camera>();
		_BBsoundController = cam.GetComponent<BBsoundController>();
		controller = GetComponent<CharacterController> ();

        if (!textureSkill)
        {
            // I assume that the player has been setted so we have to do : SliderSkill.mainTexture = skillTexture[PlayerPrefs.GetInt("skillValue")];
            GameObject _sliderSkill = GameObject.Find("TextureSKILL");
            if (_sliderSkill)
            {
                textureSkill = _sliderSkill.GetComponent<UITexture>();
                if (textureSkill)
                    textureSkill.mainTexture = skillTexture[PlayerPrefs.GetInt("skillValue")];
            }
        }
	}
	
	/// <summary>
	/// Same name-to-index mapping as the PlayerPrefs path, driven by the passed name; unknown names
	/// leave the texture unchanged.
	/// </summary>
	void gotMessageSetTextureHorse (string hName)
	{
		Debug.Log("gotMessageSetTextureHorse : " + hName);
		if (hName == "SUGAR")
		{
			horseMesh.material.mainTexture = horseTexture[0];
		}
		
		if (hName == "CHEYENNE")
		{
			horseMesh.material.mainTexture = horseTexture[1];
		}
		
		if (hName == "BANDIT")
		{
			horseMesh.material.mainTexture = horseTexture[2];
		}
		
		if (hName == "APACHE")
		{
			horseMesh.material.mainTexture = horseTexture[3];
		}
		
		if (hName == "JACKPOT")
		{
			horseMesh.material.mainTexture = horseTexture[0];
		}
		
		if (hName == "GARABINE")
		{
			horseMesh.material.mainTexture = horseTexture[1];
		}
		
		if (hName == "VICTORIO")
		{
			horseMesh.material.mainTexture = horseTexture[2];
		}
	}
	
	void gotMessageSetTextureJockey(string hName)
	{
	}
}
