// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction and the wait instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;            // null: next frame; else WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation
        internal float until;            // Time.time to resume at, for WaitForSeconds
        internal int frame;              // Time.frameCount of the last step
        internal bool done, atEnd;       // atEnd: last step ran in this frame's end-of-frame pass

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }

        internal bool Stop() { done = true; return true; }

        // Whether the coroutine may go on now; endOfFrame tells which pass of the frame asks.
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame && !(atEnd && frame == Time.frameCount);
            if (endOfFrame) return false;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            if (frame == Time.frameCount) return false;
            return !(wait is WaitForSeconds) || Time.time >= until;
        }

        // Runs the coroutine up to its next yield.
        internal void Step(bool endOfFrame = false)
        {
            frame = Time.frameCount; atEnd = endOfFrame;
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (done) break;
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                object y = stack.Peek().Current;
                if (y is IEnumerator inner) { stack.Push(inner); continue; }
                wait = y is YieldInstruction ? y : null;
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            Engine.coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
