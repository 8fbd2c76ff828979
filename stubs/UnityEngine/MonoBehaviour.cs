// Stand-in for Unity's MonoBehaviour, coroutines and the WaitForSeconds yield instruction.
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

        public void StopAllCoroutines()
        {
            EngineLoop.StopAll(this);
        }
    }

    public sealed class Coroutine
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

    /// <summary>
    /// Unlike Unity's WaitForSeconds, which derives from YieldInstruction, this class derives
    /// directly from object.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
