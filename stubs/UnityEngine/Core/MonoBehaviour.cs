// Stand-in for Unity's MonoBehaviour: coroutines, Invoke timers and print.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield at once, as the engine does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            co.stack.Push(routine);
            World.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => World.coroutines.ForEach(co => co.done |= co.owner == this && co.routine == routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines() => World.StopCoroutines(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            World.invokes.Add(new World.InvokeTimer { owner = this, method = methodName, due = Time.timeD + time, frame = Time.frameCount, rate = repeatRate });
        }

        public void CancelInvoke() => World.invokes.RemoveAll(t => t.owner == this);

        public void CancelInvoke(string methodName) => World.invokes.RemoveAll(t => t.owner == this && t.method == methodName);

        public bool IsInvoking() => World.invokes.Exists(t => t.owner == this);

        public bool IsInvoking(string methodName) => World.invokes.Exists(t => t.owner == this && t.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
