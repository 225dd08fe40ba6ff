// Stand-in for Unity's Animator: nothing animates; it remembers the state it was told to play, the
// time set and the parameters set, for the console's show.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Last state given to Play (null before any), the time given to SetTime, and the parameters set.
		public string playedState { get; private set; }
		public float setTime { get; private set; }
		public IDictionary<string, object> parameterValues { get { return values; } }
		Dictionary<string, object> values = new Dictionary<string, object>();

		public void Play(string stateName)
		{
			playedState = stateName;
		}

		public void SetTime(double time)
		{
			setTime = (float)time;
		}

		// Copy on write, so a copy made by Instantiate does not share the table with its original.
		public void SetInteger(string name, int value)
		{
			values = new Dictionary<string, object>(values);
			values[name] = value;
		}
	}
}
