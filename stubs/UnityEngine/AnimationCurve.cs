// Stand-in for Unity's engine, not Unity: AnimationCurve and Keyframe (a curve of keys, evaluated by Hermite interpolation).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public int length
        {
            get { return keys.Length; }
        }

        public int MoveKey(int index, Keyframe key)
        {
            keys[index] = key;
            keys = keys.OrderBy(k => k.time).ToArray();
            return Array.IndexOf(keys, key);
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1];
                Keyframe b = keys[i];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    if (dt <= 0f)
                    {
                        return b.value;
                    }
                    float t = (time - a.time) / dt;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                        + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
