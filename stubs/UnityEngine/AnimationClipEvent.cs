// Part of the Unity engine stand-in: an animation event. Setting the Animator parameter plays a
// clip that sends the method to the Animator's object some seconds later.
namespace UnityEngine
{
    [System.Serializable]
    public class AnimationClipEvent
    {
        public string parameter;
        public string method;
        public float delay;
    }
}
