/*
 * A Spine-animated button that fires OnEvent on press or on release, as InvokeInstantly chooses in
 * the inspector. setOnTouch adds listeners from code. switchState swaps between the idle and focus
 * animations only when the state actually changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonBehaviour : SpineAnimationBehaviour {
	
	enum State{
		idle = 1,
		focus = 2,
	}
	
	public enum InvokeType
	{
		TRUE = 1,
		FALSE = 2,
	}
	
	public UnityEvent OnEvent;
	public InvokeType InvokeInstantly = InvokeType.TRUE;
	
	private BoxCollider2D boxCollider2D;
	private State state;
	
	private bool isTouchable = true;
	
	public void setOnTouch(UnityAction listener)
	{
		OnEvent.AddListener(listener);
	}
	
	void switchState(State newstate)
	{
		if (state!=newstate)
		{
			// Sets the new animation and then restarts it, so it plays from its first frame.
			if (newstate == State.idle)
			{
				setAnim("idle", false);
			}
			else if (newstate == State.focus)
			{
				setAnim("focus", false);
			}
			resetAnimation();
		
			state = newstate;
		}
	}
	
	void OnMouseDown() 
	{
		if (isTouchable && InvokeInstantly == InvokeType.TRUE)
		{
			OnEvent.Invoke();
		}
	}
	
	void OnMouseUp()
	{
		if (isTouchable && InvokeInstantly == InvokeType.FALSE)
		{
			OnEvent.Invoke();
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		state = State.idle;
		boxCollider2D = GetComponent<BoxCollider2D>();
	}
}
