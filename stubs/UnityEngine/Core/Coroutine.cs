// Stand-in for UnityEngine.Coroutine (Unity engine): a running IEnumerator, stepped by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;

        internal readonly MonoBehaviour Owner;
        internal int StepFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        internal bool AtEndOfFrame => _wait is WaitForEndOfFrame;

        internal bool Ready => !(_wait is Coroutine inner) || inner.Done;

        internal void Step()
        {
            StepFrame = Time.frameCount;
            try
            {
                while (_stack.Count > 0)
                {
                    IEnumerator top = _stack.Peek();
                    if (!top.MoveNext())
                    {
                        _stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        _stack.Push(nested);
                        continue;
                    }
                    _wait = top.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Done = true;
            Engine.Coroutines.Remove(this);
        }
    }
}
