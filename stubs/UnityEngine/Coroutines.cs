// Stand-in for UnityEngine's YieldInstruction, WaitForSeconds and Coroutine (no engine here): the coroutine stepper.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Advance runs a coroutine to its next yield and records its wait: the next frame, a time,
    /// another coroutine or an async operation; Ready reports when that wait ends. Yielded
    /// enumerators run nested on a stack, and an exception ends the routine.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // What the routine waits for before its next step.
        int resumeFrame;
        float resumeTime = float.NegativeInfinity;
        Coroutine waitCoroutine;
        AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready =>
            !done && Time.frameCount >= resumeFrame && Time.time >= resumeTime
            && (waitCoroutine is null || waitCoroutine.done)
            && (waitOperation is null || waitOperation.isDone);

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested to its end first.
        internal void Advance()
        {
            waitCoroutine = null;
            waitOperation = null;
            resumeTime = float.NegativeInfinity;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (y is Coroutine c && c.done) continue;
                if (y is AsyncOperation op && op.isDone) continue;
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                else if (y is Coroutine co) waitCoroutine = co;
                else if (y is AsyncOperation ao) waitOperation = ao;
                return;
            }
        }
    }
}
