// Stand-in for Unity's MonoBehaviour: the script base, with coroutines, invokes and the
// yield instructions the games wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Invocation> invokes = new List<Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step(this);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
                coroutine.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Invocation { method = methodName, due = Time.time + time, repeatRate = repeatRate });

        public void CancelInvoke() => invokes.Clear();

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        internal class Invocation
        {
            public string method;
            public float due, repeatRate;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running routine: its enumerator and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>True when the routine can go on in the given phase of this frame.</summary>
        internal bool Ready(Type phase)
        {
            if (done || lastFrame == Time.frameCount && !(waitingFor is WaitForEndOfFrame)) return false;
            switch (waitingFor)
            {
                // Resumes up to 0.0001 s before the wait is over, which Unity does not do; small
                // float errors in the simulated clock then do not push the resume back a whole
                // frame.
                case WaitForSeconds _: return phase == null && Time.time >= resumeAt - 1e-4f;
                case YieldInstruction instruction: return instruction.GetType() == phase;
                default: return phase == null;
            }
        }

        internal void Step(MonoBehaviour owner)
        {
            lastFrame = Time.frameCount;
            if (routine.MoveNext())
            {
                waitingFor = routine.Current;
                if (waitingFor is WaitForSeconds wait)
                    resumeAt = Time.time + wait.seconds;
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
