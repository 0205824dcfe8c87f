// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour, coroutines and their yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool awoken, isOn, started;
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value) Engine.Wake(this);
                else if (isOn) { isOn = false; Engine.Call(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object r = Engine.CallResult(this, methodName, value);
            return r is IEnumerator e ? Engine.StartRoutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Time.time + time, frame = Engine.frame + 1 }); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, atEnd;
        internal int frame;
        internal float until;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
