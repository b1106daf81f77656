// Stand-in for UnityEngine.MonoBehaviour: the script base class. Its lifecycle messages are called by
// EngineHost; here live coroutines (by enumerator or by method name, with yield null,
// WaitForSeconds in scaled time and nested coroutines), Invoke/CancelInvoke and print.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal int readyFrame;
        internal double until;
        internal Coroutine waitOn;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, onEnabled;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            foreach (EngineHost.Msg m in EngineHost.Methods(GetType(), methodName)) {
                if (!typeof(IEnumerator).IsAssignableFrom(m.m.ReturnType)) continue;
                IEnumerator e = (IEnumerator)m.m.Invoke(this, m.n == 0 ? null : new[] { value });
                return EngineHost.StartCoroutine(this, e, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.method == methodName); }

        public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.now + time }); }
        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
    }
}
