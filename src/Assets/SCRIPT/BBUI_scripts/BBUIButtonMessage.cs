/*
 * Forwards NGUI input events on this object to a receiver through SendMessage. The receiver is
 * either assigned or, with isAutoFindTarget, found by tag on enable and then searched for every
 * 0.2 seconds until it exists. Each input handler checks the chosen trigger and calls Send, which
 * passes this button's GameObject as the message argument.
 */
using UnityEngine;

public class BBUIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string GameObjectReceiverTAG  = "GameController"; 
	public string FunctionToCall  = "myFunction"; 
	public string mapSceneToLoad  = string.Empty; 
	public string functionName;
	public Trigger trigger;
	public bool includeChildren = false;

	bool mStarted = false;
	public bool isAutoFindTarget = false;



	/// <summary>
	/// Polled by InvokeRepeating from OnEnable; it cancels itself once the tag search finds an
	/// object.
	/// </summary>
	void checkForTarget()
	{
		target = GameObject.FindGameObjectWithTag(GameObjectReceiverTAG);	
		if(target)
		{
			CancelInvoke("checkForTarget");
		}
	}
	void Start () { mStarted = true; }
	

	
	void OnDisable () { }
	
	void OnEnable ()
	{
		if(isAutoFindTarget == true)
		{
			functionName = FunctionToCall;
			target = GameObject.FindGameObjectWithTag(GameObjectReceiverTAG);			
			
			if(target == null)
			{
				InvokeRepeating("checkForTarget",0.2f,0.2f);
			}
		}
		
		// mStarted is set in Start, so only a re-enable after Start replays the current highlight
		// state through OnHover.
		if (mStarted) OnHover(UICamera.IsHighlighted(gameObject));
	}
	
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
			    (!isOver && trigger == Trigger.OnMouseOut))
			{
				Send();
			}
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
			    (!isPressed && trigger == Trigger.OnRelease))
			{
				Send();
			}
		}
	}
	
	void OnSelect (bool isSelected)
	{
		// Losing selection always counts as a mouse-out; gaining it counts as a mouse-over only
		// under the controller scheme.
		if (enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}
	
	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}
	
	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
		{
			Send();
		}
	}
	
	
	/// <summary>
	/// Falls back first to a fresh tag search, then to this object itself; with includeChildren the
	/// message reaches the target and each descendant returned by GetComponentsInChildren.
	/// </summary>
	void Send ()
	{
		if (target == null) 
		{
			Debug.Log(" target ---------->> NULL ");
			target = GameObject.FindGameObjectWithTag(GameObjectReceiverTAG);
		}
		
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		
		if (target == null)
		{
			target = gameObject;
		}
		
		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();
			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
		
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
}
