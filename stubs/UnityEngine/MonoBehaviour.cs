// Stand-in for Unity's MonoBehaviour (Invoke by method name, coroutines) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            // Unity refuses to start a coroutine on an inactive object and logs an error; here the
            // method is not called, but the request still goes to PlayerLoop.
            if (!gameObject.activeInHierarchy)
                return PlayerLoop.StartCoroutine(this, null, methodName);
            var routine = (IEnumerator)PlayerLoop.FindMethod(GetType(), methodName).Invoke(this, null);
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(c => c.owner == (object)this && c.method == methodName);
        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(c => c.owner == (object)this && c.routine == routine);
        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(c => c.owner == (object)this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int frame;
        internal float due;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
