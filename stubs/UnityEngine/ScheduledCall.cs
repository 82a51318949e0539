// Part of the Unity engine stand-in: a call that the player loop runs at a given scaled time
// (Invoke, delayed Destroy, an animation clip's event, an SDK's answer).
using System;

namespace UnityEngine
{
    internal class ScheduledCall
    {
        internal readonly float due;
        internal readonly Object owner;
        internal readonly string name;
        internal readonly Action action;

        internal ScheduledCall(float due, Object owner, string name, Action action)
        {
            this.due = due;
            this.owner = owner;
            this.name = name;
            this.action = action;
        }
    }
}
