// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction).
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { host = this, routine = routine };
            EngineLoop.coroutines.Add(co);
            EngineLoop.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.host == this) EngineLoop.Stop(routine); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineLoop.coroutines.ToArray()) if (co.host == this && co.routine == routine) EngineLoop.Stop(co);
        }
        public void StopAllCoroutines() { EngineLoop.StopAll(this); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour host;
        internal IEnumerator routine;
        internal object waitFor;
        internal double until;
        internal int yieldFrame;
        internal bool done;
        internal Coroutine waiter;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}
