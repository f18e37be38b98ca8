// Stand-in for UnityEngine.MonoBehaviour: scripts, their coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine && c.Stop());
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.RemoveAll(c => c == routine && c.Stop());

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { mb = this, method = methodName, time = Time.time + time });
    }
}
