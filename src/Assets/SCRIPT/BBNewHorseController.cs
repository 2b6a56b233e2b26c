/*
 * Drives a horse each frame from keyboard, tilt or on-screen button input. Update reads one-shot
 * gait taps and held direction flags, turns the transform, picks a local forward or backward
 * direction, and derives a HorseState. From that state it takes a speed, an animation and a sound
 * code, then moves the CharacterController. The mobileControl_ methods only set or clear flags
 * that the next Update reads, so taps act once and presses last until their _OUT call. A jump or
 * rear slows Time.timeScale and is ended by sendAnimEvent after a fixed delay, while setHorseState
 * and stopPlayingRecorded move the horse into and out of a replay mode in which Update does
 * nothing.
 */
using UnityEngine;

public class BBNewHorseController : MonoBehaviour {

	Vector3 moveDirection = Vector3.zero;
	public float turningSpeed = 50;
	public float turningSpeedMobile = 30;
	/// <summary>
	/// Tilt threshold on Input.acceleration.x: turning by accelerometer starts only beyond plus or
	/// minus this value. Awake overwrites it from BBStaticVariable.
	/// </summary>
	public float enableTurnAccelerationAt = 0.2f;
	public float speedwalk = 1;
	public float speedTrotto = 3;
	public float speedGallop = 6;
	private float currentSpeedGallop = 6;
 
	public enum HorseState 
	{ 
		gallop , trotto, walk, idle, walkBack
	};

	public HorseState horseState;

	/// <summary>
	/// Set once any gait key or tap has been used; from then on, moving forward out of idle resumes
	/// lastHorseStateSaved instead of walk.
	/// </summary>
	bool settedHorseState=false;
	HorseState lastHorseStateSaved;


	//used for simulate accelerometer touch
	bool gotMobileTapForJump=false;
	/// <summary>
	/// Update clears the tap flags as soon as it reads them, while the press flags below stay set
	/// until the matching _OUT method clears them.
	/// </summary>
	bool gotMobileTapForGalop=false;
	bool gotMobileTapForTrot=false;
	bool gotMobileTapForWalk=false;
	bool gotMobilePressedForGoForward=false;
	bool gotMobilePressedForGoBack=false;
	bool gotMobilePressedForGoDX=false;
	bool gotMobilePressedForGoSX=false;

	private CharacterController controller;

	/// <summary>
	/// Every idle clip name passed to playAmination crossfades to this clip instead of the
	/// requested one.
	/// </summary>
	private string currentIdleAnim="Idle03";

	/// <summary>
	/// True from the start of a jump or rear until sendAnimEvent runs; while set, tilt turning is
	/// blocked and speed comes from the in-air branch of Update.
	/// </summary>
	public bool isJumping=false;

	public bool useAccelerometer=true;
	/// <summary>
	/// While false, Update forces the idle state and moves the controller by zero; RaceStartedFor2D
	/// sets it.
	/// </summary>
	public bool canMove=false;
	bool isHittingLateral=false;
	public bool is2DRace=false;
	public bool inRestrictedArea=false;

	public BBsoundController _BBsoundController;

	public bool useLikeMultiplayer=false;
	/// <summary>
	/// Set on each non-2D jump when useLikeMultiplayer is on; nothing in this class clears it.
	/// </summary>
	public bool gotJumpForFake=false;

	[SerializeField] public GameObject cameraOnBoard_1;
	[SerializeField] public GameObject cameraOnBoardEndRace;
	[SerializeField] public Camera cameraFollowEsternal;
	[SerializeField] public GameObject moveButtonsHorizontal;

	public bool isShowingRecorddata=false;

	/// <summary>
	/// Turn speed, tilt threshold and the gyroscope choice come from BBStaticVariable, so inspector
	/// values for these fields are replaced before Start; with tilt steering the horizontal move
	/// buttons are hidden.
	/// </summary>
	void Awake()
	{
		if(is2DRace)
		{
			canMove=false;
		}
		Debug.Log("[BBNewHorseController] Awake *******");
		turningSpeedMobile=BBStaticVariable.turnSpeedValue;
		useAccelerometer=BBStaticVariable.useGyroscope;
		enableTurnAccelerationAt=BBStaticVariable.turnAtValue;
		turningSpeed=turningSpeedMobile;

		if(useAccelerometer)
		{
			moveButtonsHorizontal.SetActive(false);

		}

	}

	void Start()
	  {
		controller = GetComponent<CharacterController>();
		// The gait and idle loops that Update crossfades every frame loop, while the hit, jump,
		// rear and extra idle clips play once; Attack01 is slowed to half speed.
		GetComponent<Animation>()["Idle03"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["Trot"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["Tarsus"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["Gallop"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["WalkBack"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["HitRight"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["HitLeft"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["Jump"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["Idle01"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["Idle02"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["Idlle"].wrapMode = WrapMode.Once;
		GetComponent<Animation>()["Attack01"].wrapMode = WrapMode.Once;	
		GetComponent<Animation>()["Attack01"].speed=0.5f;
		currentIdleAnim="Idle03";
		horseState= HorseState.idle;	
		Debug.Log("[BBNewHorseController] START*******");
	}

	void Update()
	  {
		
		// During replay or chat all input and movement are skipped for the frame, so only
		// setHorseState changes the horse then.
		if(isShowingRecorddata || BBStaticVariable.isChating)
		{
			return;
		}

		// Keys 1, 2, 3 or the matching taps set the gait directly and remember it, so a later stop
		// and restart resumes that gait.
		if(Input.GetKeyDown("1") || gotMobileTapForWalk)
		{
			gotMobileTapForWalk=false;
			horseState=  HorseState.walk;
			settedHorseState=true;

			lastHorseStateSaved=HorseState.walk;
		}
		
		if(Input.GetKeyDown("2") || gotMobileTapForTrot)
		{
			gotMobileTapForTrot=false;
			horseState=  HorseState.trotto;
			settedHorseState=true;
			
			lastHorseStateSaved=HorseState.trotto;
		}
		
		if(Input.GetKeyDown("3") || gotMobileTapForGalop)
		{
			gotMobileTapForGalop=false;
			horseState=  HorseState.gallop;
			settedHorseState=true;
			
			lastHorseStateSaved=HorseState.gallop;
		}
		
		if(!is2DRace)
		{	
			if(useAccelerometer)
			{
				// Tilting left past the threshold turns left and tilting right turns right; with a
				// threshold of 0.2, a tilt of 0.1 turns nothing. Turning also needs a speed above
				// 0.5, so a standing horse cannot spin. At turningSpeed 30 and 60 frames per
				// second, each frame turns 0.5 degrees.
				if(Input.acceleration.x < -enableTurnAccelerationAt)
				{
					if(controller.velocity.magnitude > 0.5f && !isJumping)
					{
						transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
					}
				}
				
				
				else {
					if(!isJumping)transform.Rotate(Vector3.zero, turningSpeed * Time.deltaTime);
				}
				

				if(Input.acceleration.x > enableTurnAccelerationAt)
				{
					if(controller.velocity.magnitude > 0.5f && !isJumping)
					{
						transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
					}
				}
				else {
					if(!isJumping)transform.Rotate(Vector3.zero, turningSpeed * Time.deltaTime);
				}
			}else{
				// Arrow keys or held side buttons; unlike tilt steering, this path also turns
				// during a jump.
				if(Input.GetKey(KeyCode.LeftArrow) || gotMobilePressedForGoSX)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
					}
				}
				
				if(Input.GetKey(KeyCode.RightArrow) || gotMobilePressedForGoDX)
				{
					if(controller.velocity.magnitude > 0.5f)
					{
						transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
					}

				}

			}
		}


		// Direction is local, with z 1 for forward and -1 for backward. Jumps and 2D races always
		// go forward, and 2D races set the gallop tap every frame so the gait stays gallop.
		if(isJumping)
		{
			moveDirection =new Vector3 ( 0,0,1);
		}else if(is2DRace)
		{
			//always forward and on speed gallop
			gotMobileTapForGalop=true;
			moveDirection =new Vector3 ( 0,0,1);
		}else if(gotMobilePressedForGoForward){
			moveDirection =new Vector3 ( 0,0,1);
		}else if(gotMobilePressedForGoBack){
			moveDirection =new Vector3 ( 0,0,-1);
		}else{
			// Vertical axis yields a fraction between -1 and 1 that later scales the speed, so
			// half input at gallop gives 3 units per second instead of 6.
			moveDirection = new Vector3(0, 0, Input.GetAxis("Vertical"));
		}
		
		// Inside a restricted area, forward input is zeroed so the horse cannot advance, while any
		// backward input becomes a full -1 in walkBack.
		if(inRestrictedArea)
		{
			if(moveDirection.z <0)
			{
				horseState= HorseState.walkBack;
				moveDirection =new Vector3 ( 0,0,-1);
			}else{
				moveDirection =new Vector3 ( 0,0,0);
			}

		}else{

			// Forward input out of idle starts at walk on first use and at the last chosen gait
			// afterwards; a moving gait is kept, and zero input drops to idle.
			if(moveDirection.z >0)
			{
				if(horseState == HorseState.idle)
				{
					if(!settedHorseState)
					{
						horseState= HorseState.walk;
					}else{
						horseState=lastHorseStateSaved;
					}
				}
			}
			else if(moveDirection.z <0)
			{
				horseState= HorseState.walkBack;
			}
			else{
				horseState= HorseState.idle;
			}


		}
		if(!canMove)
		{
			//condition to not move at all (use this for gallop end)
			horseState= HorseState.idle;
		}
		
		// Converted to world space so the controller moves along the horse's current facing.
		moveDirection = transform.TransformDirection(moveDirection);
		var currentSpeed = 0.0F;
		// Sound codes sent are 0 for idle, 1 for walk, trot or walk back, 2 for gallop and 3 in
		// the air.
		if(!isJumping)
		{
			switch(horseState)
			{
			case HorseState.idle :
				playAmination("Idle03");
				if(_BBsoundController)
				{
					_BBsoundController.horseState=0;
				}
				break;
			case HorseState.walk :
				currentSpeed = speedwalk; 
				if(_BBsoundController)
				{
					_BBsoundController.horseState=1;
				}
				playAmination("Tarsus");
				break;
			case HorseState.trotto :
				playAmination("Trot");
				currentSpeed = speedTrotto;
				if(_BBsoundController)
				{
					_BBsoundController.horseState=1;
				}
				break;
			case HorseState.gallop :
				playAmination("Gallop");
				currentSpeed = speedGallop;
				if(_BBsoundController)
				{
					_BBsoundController.horseState=2;
				}
				break;
			case HorseState.walkBack :
				playAmination("WalkBack");
				currentSpeed = speedwalk;
				if(_BBsoundController)
				{
					_BBsoundController.horseState=1;
				}
				break;
			}
		}else{

			// In the air, a jump taken from trot or gallop carries gallop speed, while a rear from
			// a slower gait moves at 1.
			if(horseState== HorseState.gallop || horseState== HorseState.trotto )
			{
				if(_BBsoundController)
				{
					_BBsoundController.horseState=3;
				}
				currentSpeed = speedGallop; 
			}else{
				currentSpeed = 1; 
			}

		}//end else is jumping
		
		
		moveDirection *=  currentSpeed;

		if(canMove)
		{
			controller.Move(moveDirection * Time.deltaTime);
		}else{
			moveDirection =Vector3.zero;
			controller.Move(moveDirection * Time.deltaTime);
		}
		
		// In 2D races the jump input is consumed and the rest of the frame is skipped. Otherwise
		// the on-board camera takes over, time slows to 0.6, and any pending sendAnimEvent is
		// cancelled so a repeated jump restarts the timer.
		if(Input.GetKeyDown("space") || gotMobileTapForJump)
		{
			if(is2DRace)
			{
				gotMobileTapForJump=false;
				//not allow jumps for 2d mode
				return;
			}else{
				if(useLikeMultiplayer)
				{
					gotJumpForFake=true;
				}

				gotMobileTapForJump=false;
				cameraFollowEsternal.enabled=false;
				cameraOnBoard_1.SetActive(true);
			}
			Time.timeScale=0.6f;
			CancelInvoke("sendAnimEvent");

			// From trot or gallop the horse jumps and the jump ends after 1.15 s; from other
			// states it rears and the rear ends after 2.3 s. Invoke counts scaled time, so at 0.6
			// these last about 1.9 s and 3.8 s of real time.
			if(horseState== HorseState.gallop || horseState== HorseState.trotto)
			{
				GetComponent<Animation>().CrossFade("Jump");
				Invoke("sendAnimEvent",1.15f);
				isJumping =true;


			}else{
				GetComponent<Animation>()["Attack01"].speed=0.5f;
				GetComponent<Animation>().CrossFade("Attack01");
				Invoke("sendAnimEvent",2.3f);
				isJumping =true;
			}

		}
		
		
	}

	/// <summary>
	/// Lowercase jump and Attack01 only set sound code 3 without playing a clip. The hit clips set
	/// isHittingLateral, which blocks gait crossfades until stopHitLateral runs 0.15 s later. Any
	/// other clip name crossfades only while no hit is in progress.
	/// </summary>
	void playAmination(string anim)
	{
		switch(anim)
		{
		case "jump" :
			
			_BBsoundController.horseState=3;

			break;
			
		case "Attack01" :
			
			_BBsoundController.horseState=3;

			break;

		case "HitRight" :
			GetComponent<Animation>().CrossFade(anim);
			isHittingLateral=true;
			Invoke("stopHitLateral",0.15f);
			break;
			
		case "HitLeft" :
			GetComponent<Animation>().CrossFade(anim);
			isHittingLateral=true;
			Invoke("stopHitLateral",0.15f);
			break;
		
		case "Idle03" :
			GetComponent<Animation>().CrossFade(currentIdleAnim);
			break;

		case "Idle01" :
			GetComponent<Animation>().CrossFade(currentIdleAnim);
			break;

		case "Idle02" :
			GetComponent<Animation>().CrossFade(currentIdleAnim);
			break;

		case "Idlle" :
			GetComponent<Animation>().CrossFade(currentIdleAnim);
			break;

		default:
			//default anim: Trot, Tarsus, Gallop
			if(!isHittingLateral)
			{
				GetComponent<Animation>().CrossFade(anim);
			}
			break;
		}


	}
	
	/// <summary>
	/// Ends a jump or rear: it restores the follow camera outside 2D races, resets time to normal
	/// and clears isJumping. It always crossfades to Gallop, and the next Update replaces that with
	/// the current state's clip.
	/// </summary>
	void sendAnimEvent()
	{
		if(is2DRace)
		{
			//not switch camera
		}else{
			cameraFollowEsternal.enabled=true;
			cameraOnBoard_1.SetActive(false);
		}

		Time.timeScale=1;
		GetComponent<Animation>().CrossFade("Gallop");
		isJumping =false;
	}


	/// <summary>
	/// Replay entry point that stops input handling in Update and casts hs by declaration order (0
	/// gallop, 1 trotto, 2 walk, 3 idle, 4 walkBack). A jump frame slows time and starts Jump only
	/// if it is not already playing, so repeated calls do not restart it. A non-jump frame applies
	/// the state's clip and sound code at normal time, and no movement happens here.
	/// </summary>
	public void setHorseState(int hs, bool isJump)
	{
		isShowingRecorddata=true;
		horseState=(HorseState)hs;
		if(isJump)
		{
			Time.timeScale=0.6f;
			if(!GetComponent<Animation>().IsPlaying("Jump"))
			{
				GetComponent<Animation>().CrossFade("Jump");
			}

		}else{

			Time.timeScale=1;

		switch(horseState)
		{
		case HorseState.idle :
			playAmination("Idle03");
			if(_BBsoundController)
			{
				_BBsoundController.horseState=0;
			}
			break;
		case HorseState.walk :
			if(_BBsoundController)
			{
				_BBsoundController.horseState=1;
			}
			playAmination("Tarsus");
			break;
		case HorseState.trotto :
			playAmination("Trot");
			if(_BBsoundController)
			{
				_BBsoundController.horseState=1;
			}
			break;
		case HorseState.gallop :
			playAmination("Gallop");
			if(_BBsoundController)
			{
				_BBsoundController.horseState=2;
			}
			break;
		case HorseState.walkBack :
			playAmination("WalkBack");
			if(_BBsoundController)
			{
				_BBsoundController.horseState=1;
			}
			break;
		}
		}
	}

	/// <summary>
	/// true swaps the follow camera for the on-board one; false swaps them back.
	/// </summary>
	public void configureForReply(bool activateForReplay)
	{
		if(activateForReplay)
		{
			//usually dont use this for race and normale gameplay only replay
			cameraFollowEsternal.enabled=false;
			cameraOnBoard_1.SetActive(true);
		}else{
			cameraFollowEsternal.enabled=true;
			cameraOnBoard_1.SetActive(false);

		}
	}

	/// <summary>
	/// Update resumes reading input on its next frame, starting from idle.
	/// </summary>
	public void stopPlayingRecorded()
	{
		isShowingRecorddata=false;
		horseState=HorseState.idle;
	}
	
	
	//mobile touch control
	public void mobileControl_JUMP()
	{
		gotMobileTapForJump=true;

	}
	
	public void mobileControl_WALK()
	{
		gotMobileTapForWalk=true;
		
	}
	
	public void mobileControl_TROTTO()
	{
		gotMobileTapForTrot=true;
		
		
	}
	
	public void mobileControl_GALOPPO()
	{
		gotMobileTapForGalop=true;
		
		
	}

	/// <summary>
	/// If forward and back are both held, Update gives forward priority.
	/// </summary>
	public void mobileControl_GO_FORWARD()
	{
		gotMobilePressedForGoForward=true;
		
		
	}

	public void mobileControl_GO_FORWARD_OUT()
	{
		gotMobilePressedForGoForward=false;
		
		
	}

	public void mobileControl_BACK()
	{
		gotMobilePressedForGoBack=true;
		
		
	}

	public void mobileControl_BACK_OUT()
	{
		gotMobilePressedForGoBack=false;
		
		
	}

	/// <summary>
	/// GO_DX turns like the right arrow and GO_SX like the left arrow, and only while the horse
	/// moves faster than 0.5.
	/// </summary>
	public void mobileControl_GO_DX()
	{
		gotMobilePressedForGoDX=true;
		
		
	}
	
	public void mobileControl_GO_DX_OUT()
	{
		gotMobilePressedForGoDX=false;
		
		
	}

	public void mobileControl_GO_SX()
	{
		gotMobilePressedForGoSX=true;
		
		
	}

	public void mobileControl_GO_SX_OUT()
	{
		gotMobilePressedForGoSX=false;
		
		
	}

	//inner methods

	void RaceStartedFor2D(bool isStarted)
	{
		// With false, Update keeps the horse idle and still.
		canMove=isStarted;
	}
	
	



}
