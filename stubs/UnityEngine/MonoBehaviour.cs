// Stand-in for the Unity engine's MonoBehaviour: the base of the game's scripts, with Invoke and
// coroutines run by the engine loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized]
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time, () => Engine.Call(this, methodName));
        }

        public void CancelInvoke()
        {
            Engine.Unschedule(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Unschedule(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }
}
