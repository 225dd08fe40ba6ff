// Stand-in for Unity's engine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void ResetClone()
		{
			awoken = false;
			started = false;
		}

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.routines.Add(c);
			c.Step();
			return c;
		}

		// Stops only the very enumerator given.
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in PlayerLoop.routines)
				if (c.root == routine)
					c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public bool IsInvoking(string methodName)
		{
			return PlayerLoop.invokes.Exists(i => i.owner == this && i.method == methodName);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}

	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// WaitForFixedUpdate has no case in Coroutine.Ready, so in this stub it resumes on the next
	/// frame like a null yield, while Unity resumes it after the next physics step.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public virtual bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 in this stub, while Unity reports values in between
		/// while the operation runs.
		/// </summary>
		public virtual float progress { get { return done ? 1 : 0; } }
	}

	// A running coroutine: a stack of enumerators and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done)
				return false;
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || frame == Time.frameCount)
				return false;
			if (wait is CustomYieldInstruction)
				return !((CustomYieldInstruction)wait).keepWaiting;
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			return true;
		}

		internal void Step()
		{
			frame = Time.frameCount;
			wait = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator && !(cur is CustomYieldInstruction))
				{
					stack.Push((IEnumerator)cur);
					continue;
				}
				wait = cur;
				return;
			}
		}
	}
}
