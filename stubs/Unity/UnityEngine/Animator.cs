// Stand-in for the Unity engine (UnityEngine.Animator): plays named states for the lengths of the clips
// registered for them and runs each clip's end event, as the animation assets would.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        internal string _EndEvent;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        static Dictionary<string, AnimationClip> _Clips = new Dictionary<string, AnimationClip>();

        public float speed = 1f;
        string _State;
        float _Time;
        bool _Ended;

        // The animation assets: a clip of that name lasts length seconds and, if given, ends by sending endEvent.
        public static void RegisterClip(string clip, float length, string endEvent = null)
        {
            _Clips[clip] = new AnimationClip { name = clip, length = length, _EndEvent = endEvent };
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (stateName == _State && !_Ended && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            AnimationClip clip;
            _Clips.TryGetValue(stateName, out clip);
            _State = stateName;
            _Time = float.IsNegativeInfinity(normalizedTime) || clip == null ? 0f : normalizedTime * clip.length;
            _Ended = false;
        }

        // A trigger starts the registered clip of that name, standing for the controller's transition
        public void SetTrigger(string name)
        {
            if (_Clips.ContainsKey(name))
            {
                Play(name, -1, 0f);
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip;
            if (_State == null || !_Clips.TryGetValue(_State, out clip))
            {
                return new AnimatorClipInfo[0];
            }
            return new[] { new AnimatorClipInfo { clip = clip } };
        }

        void Update()
        {
            AnimationClip clip;
            if (_State == null || _Ended || !_Clips.TryGetValue(_State, out clip))
            {
                return;
            }
            _Time += Time.deltaTime * speed;
            if (_Time >= clip.length)
            {
                _Ended = true;
                if (clip._EndEvent != null)
                {
                    gameObject.SendMessage(clip._EndEvent);
                }
            }
        }
    }
}
