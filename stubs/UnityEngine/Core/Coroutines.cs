// Stand-in for Unity's coroutine types (Coroutine, yield instructions, AsyncOperation) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;

        // Runs the routine until its next yield (nested enumerators run at once) and records what it waits for.
        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator e = stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Engine.Report(ex);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    resumeAt = Time.timeD + w.seconds;
                }
                return;
            }
        }

        internal enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        internal bool Ready(Phase phase)
        {
            switch (wait)
            {
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
            }
            if (phase != Phase.Update || Time.frameCount <= waitFrame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.timeD >= resumeAt - 1e-9;
                case Coroutine c:
                    return c.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        internal static void RunPhase(Phase phase)
        {
            foreach (Coroutine co in World.coroutines.ToArray())
            {
                // Only destruction ends a coroutine in this stub; Unity also stops coroutines when
                // the owning object is deactivated.
                if (!co.done && (co.owner == null || co.owner.destroyed))
                {
                    co.done = true;
                }
                if (!co.done && co.Ready(phase))
                {
                    co.Step();
                }
            }
            World.coroutines.RemoveAll(c => c.done);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;

        public float waitTime;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.realtimeD + waitTime;
                }
                if (Time.realtimeD < until - 1e-9)
                {
                    return true;
                }
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    onCompleted += value;
                }
            }
            remove => onCompleted -= value;
        }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = onCompleted;
            onCompleted = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception ex)
            {
                Engine.Report(ex);
            }
        }
    }
}
