// Stand-in for the Unity engine's Material: a colour and named float properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color = Color.white;

        public Material(string name)
        {
            this.name = name;
        }

        public void SetFloat(string property, float value)
        {
            floats[property] = value;
        }

        public float GetFloat(string property)
        {
            return floats.TryGetValue(property, out float v) ? v : 0f;
        }
    }
}
