/*
 * Receives input events from MouseTouch and forwards each one to a delegate that other code can
 * assign. Broadcast events reach it through the static Triggers list, while click and hover events
 * reach it when its GameObject is hit by a raycast. The private methods are called by name through
 * SendMessage, so renaming them stops delivery.
 */
using UnityEngine;

public class InputTrigger : MonoBehaviour {

	public delegate void InputEvent(InputData dt);
	
	public InputEvent mMouseAccess;
	public InputEvent mMouseExceed;
	public InputEvent mClick;
	public InputEvent mClickDown;
	public InputEvent mClickUp;
	public InputEvent mClickGameObject;
	public InputEvent mMove;
	public InputEvent mScroll;
	public InputEvent mScale;
	
	void Awake()
	{
		// Registered on Awake; entries for destroyed triggers are removed later by
		// MouseTouch.SendEvent.
		MouseTouch.Triggers.Add(this);
	}
	
	void ClickGameObject(InputData dt)
	{
		if(mClickGameObject!=null)
		{
			mClickGameObject(dt);
		}
	}
	
	void MouseAccess(InputData dt)
	{
		if(mMouseAccess!=null)
		{
			mMouseAccess(dt);
		}
	}
	
	void MouseExceed(InputData dt)
	{
		if(mMouseExceed!=null)
		{
			mMouseExceed(dt);
		}
	}
	
	void Click(InputData dt)
	{
		if(mClick!=null)
		{
			mClick(dt);
		}
	}
	
	void ClickDown(InputData dt)
	{
		if(mClickDown!=null)
		{
			mClickDown(dt);
		}
	}
	
	void ClickUp(InputData dt)
	{
		if(mClickUp!=null)
		{
			mClickUp(dt);
		}
	}
	
	void Move(InputData dt)
	{
		if(mMove!=null)
		{
			mMove(dt);
		}
	}
	
	void Scroll(InputData dt)
	{
		if(mScroll!=null)
		{
			mScroll(dt);
		}
	}
	
	void Scale(InputData dt)
	{
		if(mScale!=null)
		{
			mScale(dt);
		}
	}
}
