/*
 * Polls input each frame and turns it into events. Move, Scroll and Scale go through SendEvent to
 * every registered InputTrigger. Hover and click events go by SendMessage to the object hit by a
 * ray from mSelect. A release counts as a Click only while the 0.2-second GameTimer set at press
 * time still exists. Update runs only the touch path.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseTouch : MonoBehaviour {

	public static readonly List<InputTrigger> Triggers=new List<InputTrigger>();
	
	/// <summary>
	/// Mouse position from the previous call; Vector3.zero means no previous position, so no Move
	/// is sent on that frame.
	/// </summary>
	private Vector3 mousePosition;
	
	/// <summary>
	/// The click window; once the timer destroys itself, Unity's null check on the component
	/// returns true.
	/// </summary>
	private GameTimer mTimer;
	
	private GameObject mClickTarget;
	
	private GameObject mAccesTarget;
	
	/// <summary>
	/// Finger distance from the previous frame, or 0 when fewer than two touches were down.
	/// </summary>
	private float touchSpace;
	
	/// <summary>
	/// 指定进行射线拾取的摄像机，有多个摄像机时避免重复拾取。
	/// </summary>
	public static Camera mSelect;
	
	// Update is called once per frame
	void Update () {
		TouchUpdate();
	}
	
	void MouseUpdata()
	{
		//滚轮事件
		if(Input.GetAxis("Mouse ScrollWheel")!=0)
		{
			float value=Input.GetAxis("Mouse ScrollWheel");
			SendEvent("Scroll",new InputData(value));
		}
		
		//按键事件
		if(Input.GetMouseButton(0) || Input.GetMouseButton(1))
		{
			// Move is sent only while a button is held and the pointer has moved.
			if(mousePosition!=Input.mousePosition && mousePosition!=Vector3.zero)
			{
				Vector2 delta=Input.mousePosition-mousePosition;
				SendEvent("Move",new InputData(delta));
			}
		}
		mousePosition=Input.mousePosition;
		
		//射线事件
		if(mSelect==null)
		{
			return;
		}
		Ray ray=mSelect.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Range is 1000 units; with no hit the collider stays null.
		Physics.Raycast(ray,out hit,1000);
		if(hit.collider!=null)
		{
			// Entering a new object sends MouseExceed to the old one before MouseAccess to the new
			// one.
			if(mAccesTarget==null)
			{
				mAccesTarget=hit.collider.gameObject;
				mAccesTarget.SendMessage("MouseAccess",new InputData(),SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if(mAccesTarget!=hit.collider.gameObject)
				{
					mAccesTarget.SendMessage("MouseExceed",new InputData(),SendMessageOptions.DontRequireReceiver);
					mAccesTarget=hit.collider.gameObject;
					mAccesTarget.SendMessage("MouseAccess",new InputData(),SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			if(mAccesTarget!=null)
			{
				mAccesTarget.SendMessage("MouseExceed",new InputData(),SendMessageOptions.DontRequireReceiver);
				mAccesTarget=null;
			}
		}
		if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			// A target kept from before the press is not replaced by the current hit.
			if(mClickTarget==null && hit.collider!=null)
			{
				mClickTarget=hit.collider.gameObject;
			}
			
			if(mClickTarget!=null)
			{
				mClickTarget.SendMessage("ClickDown",new InputData(),SendMessageOptions.DontRequireReceiver);
			}
			mTimer=GameTimer.AddGameTime(gameObject,0.2f);
		}
		else if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
		{
			if(mClickTarget!=null)
			{
				mClickTarget.SendMessage("ClickUp",new InputData(),SendMessageOptions.DontRequireReceiver);
			}
			// For example, a release 0.3 seconds after the press finds the timer gone, so only
			// ClickUp is sent.
			if(mTimer!=null)
			{
				if(mClickTarget!=null)
				{
					mClickTarget.SendMessage("Click",new InputData(),SendMessageOptions.DontRequireReceiver);
				}
				if(hit.collider!=null)
				{
					hit.collider.gameObject.SendMessage("ClickGameObject",new InputData(),SendMessageOptions.DontRequireReceiver);
				}
			}
			mClickTarget=null;
			mTimer=null;
		}
	}
	
	void TouchUpdate()
	{
		//缩放视野
		if(Input.touchCount>1)
		{
			// The distance is updated every frame, so a pinch that changes by 2 pixels or less per
			// frame never sends Scale.
			float distance=touchSpace;
			touchSpace=Vector2.Distance(Input.touches[0].position,Input.touches[1].position);
			// On the first frame with two touches there is no previous distance, so it is only
			// recorded.
			if(distance==0)
			{
				return;
			}
			if(Mathf.Abs(distance-touchSpace)>2)
			{
				// Previous minus current: for example, 200 down to 180 gives 20, while moving the
				// fingers apart gives a negative value.
				float value=distance-touchSpace;
				SendEvent("Scale",new InputData(value));
			}
		}
		else
		{
			for(int i=0;i<Input.touchCount;i++)
			{
				if(Input.touches[i].phase==TouchPhase.Moved)
				{
					SendEvent("Move",new InputData(Input.touches[i].deltaPosition));
				}
			}
			touchSpace=0;
			
			if(mSelect==null)
			{
				return;
			}
			Ray ray=mSelect.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			Physics.Raycast(ray,out hit,1000);
			if(hit.collider!=null)
			{
				// Overwritten by whatever is under the ray on every frame, not only when a touch
				// begins.
				mClickTarget=hit.collider.gameObject;
			}
			for(int i=0;i<Input.touchCount;i++)
			{
				switch(Input.touches[i].phase)
				{
					case TouchPhase.Began:
						if(hit.collider!=null)
						{
							mClickTarget=hit.collider.gameObject;
						}
						if(mClickTarget!=null)
						{
							mClickTarget.SendMessage("ClickDown",new InputData(),SendMessageOptions.DontRequireReceiver);
						}
						// A touch that ends within 0.2 seconds counts as a Click.
						mTimer=GameTimer.AddGameTime(gameObject,0.2f);
						break;
					case TouchPhase.Ended:
						if(mClickTarget!=null)
						{
							mClickTarget.SendMessage("ClickUp",new InputData(),SendMessageOptions.DontRequireReceiver);
						}
						if(mTimer!=null)
						{
							if(mClickTarget!=null)
							{
								mClickTarget.SendMessage("Click",new InputData(),SendMessageOptions.DontRequireReceiver);
							}
							if(hit.collider!=null)
							{
								hit.collider.gameObject.SendMessage("ClickGameObject",new InputData(),SendMessageOptions.DontRequireReceiver);
							}
						}
						mTimer=null;
						mClickTarget=null;
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Destroyed triggers are removed in place, and the index advances only past kept entries, so
	/// no trigger is skipped.
	/// </summary>
	void SendEvent(string name,object obj)
	{
		int i=0;
		while(i<Triggers.Count)
		{
			if(Triggers[i]!=null)
			{
				Triggers[i].gameObject.SendMessage(name,obj,SendMessageOptions.DontRequireReceiver);
				i++;
			}
			else
			{
				Triggers.RemoveAt(i);
			}
		}
	}
}
