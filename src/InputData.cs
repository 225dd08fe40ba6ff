/*
 * Payload passed with input events; each constructor fills one field and leaves the others at
 * their defaults.
 */
using UnityEngine;

public class InputData
{
	public int mInt;
	public float mFloat;
	public Vector2 mVector2;
	
	public InputData()
	{
		
	}
	
	public InputData(int i)
	{
		mInt=i;
	}
	
	public InputData(Vector2 v2)
	{
		mVector2=v2;
	}
	
	public InputData(float f)
	{
		mFloat=f;
	}
}
