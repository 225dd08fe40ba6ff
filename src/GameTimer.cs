/*
 * Counts down on the GameObject it is attached to and calls mOnEnd each time the time runs out.
 * AddGameTime sets it up. Update then repeats the countdown or destroys the component when no
 * repeats remain.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {

	public delegate void TimeEnd(GameObject go);
	
	private float mLength;
	
	private float mRemain;
	
	private bool mLoop;
	
	private TimeEnd mOnEnd;
	
	/// <summary>
	/// Left at int.MaxValue when loop is true; mLoop alone keeps it repeating.
	/// </summary>
	private int mLoopNumber=int.MaxValue;
	
	void Update () {
		mRemain-=Time.deltaTime;
		if(mRemain<=0)
		{
			// For example, with loopNumber 1 the first expiry drops it to 0, fires mOnEnd and
			// destroys the timer. With 3 it fires three times.
			mLoopNumber--;
			if(mOnEnd!=null)
			{
				mOnEnd(gameObject);
			}
			if(mLoop || mLoopNumber>0)
			{
				// Resets to the full length, so any overshoot past zero in that frame is dropped.
				mRemain=mLength;
			}
			else
			{
				Destroy(this);
			}
		}
	}
	
	public static GameTimer AddGameTime(GameObject go,float length,bool loop=false,int loopNumber=1,TimeEnd end=null)
	{
		GameTimer timer=go.AddComponent<GameTimer>();
		timer.mLength=length;
		timer.mOnEnd=end;
		timer.mRemain=length;
		if(loop)
		{
			timer.mLoop=loop;
		}
		else
		{
			timer.mLoopNumber=loopNumber;
		}
		return timer;
	}
}
