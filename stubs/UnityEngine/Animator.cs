// Stand-in for the Unity engine's Animator: it keeps bools and triggers (a trigger until its clip
// has played). There are no clips; a scene gives a parameter an AnimationClipEvent in place of the
// clip's animation event.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        List<string> boolsOn = new List<string>();
        List<string> triggers = new List<string>();
        List<AnimationClipEvent> clipEvents = new List<AnimationClipEvent>();

        public IEnumerable<string> BoolsOn
        {
            get { return boolsOn; }
        }

        public void AddClipEvent(string parameter, string method, float delay)
        {
            clipEvents.Add(new AnimationClipEvent { parameter = parameter, method = method, delay = delay });
        }

        public bool GetBool(string name)
        {
            return boolsOn.Contains(name);
        }

        public void SetBool(string name, bool value)
        {
            if (value == boolsOn.Contains(name))
            {
                return;
            }
            if (value)
            {
                boolsOn.Add(name);
                Play(name);
            }
            else
            {
                boolsOn.Remove(name);
            }
        }

        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
            {
                triggers.Add(name);
            }
            Play(name);
        }

        void Play(string parameter)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (AnimationClipEvent e in clipEvents)
            {
                if (e.parameter == parameter)
                {
                    string method = e.method;
                    // Every SetTrigger call queues this event again, and a queued event still
                    // fires after its bool is cleared; in Unity an animation event fires only
                    // while its clip is playing.
                    Engine.Schedule(this, parameter, e.delay, () =>
                    {
                        triggers.Remove(parameter);
                        if (gameObject.activeInHierarchy)
                        {
                            gameObject.SendMessage(method);
                        }
                    });
                }
            }
        }
    }
}
