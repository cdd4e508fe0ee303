// Stand-in for the Unity engine (UnityEngine.YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation): coroutines stepped by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _Seconds;

        public WaitForSeconds(float seconds)
        {
            _Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _IsDone;
        internal float _Progress;

        public bool allowSceneActivation = true;

        public virtual bool isDone => _IsDone;
        public virtual float progress => _Progress;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _Owner;
        readonly Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
        object _Wait;
        double _Until;
        internal bool _Done;
        internal int _Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _Owner = owner;
            _Stack.Push(routine);
        }

        internal bool Ready()
        {
            switch (_Wait)
            {
                case WaitForSeconds _: return Time._Time >= _Until - 1e-7;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, such as a Coroutine, counts as ready at once here;
                // Unity waits for a yielded Coroutine to finish.
                default: return true;
            }
        }

        // Runs the routine to its next yield; a yielded enumerator runs nested in its place.
        internal void Step()
        {
            _Frame = PlayerLoop._Frame;
            while (!_Done)
            {
                IEnumerator e = _Stack.Peek();
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    _Done = true;
                    return;
                }
                if (!moved)
                {
                    _Stack.Pop();
                    if (_Stack.Count == 0) _Done = true;
                    continue;
                }
                _Wait = e.Current;
                if (_Wait is IEnumerator nested)
                {
                    _Stack.Push(nested);
                    continue;
                }
                if (_Wait is WaitForSeconds w) _Until = Time._Time + w._Seconds;
                return;
            }
        }
    }
}
