/*
 * Keeps a last-in-first-out stack in a List, with the list's end as the top and index 0 as the
 * bottom, the oldest item still held.
 */
using Dorlezo.Util.LitJson;
using System.Collections.Generic;

namespace Dorlezo.Util
{

    /// <summary>
    /// A stack implementation backed by List.
    /// </summary>
    public class ListStack<T>
    {
        [SerializeField]
        private List<T> m_stack = new List<T>();

        public ListStack()
        {

        }

        public T Bottom
        {
            get
            {
                // An empty stack makes this index throw ArgumentOutOfRangeException, as Peek and
                // Pop also do.
                return m_stack[0];
            }
        }

        public int Count
        {
            get
            {
                return m_stack.Count;
            }
        }

        public T Push(T level)
        {
            m_stack.Add(level);
            // Returns the pushed item so a caller can push it and use it in one expression.
            return level;
        }

        public T Pop()
        {
            var lastIndex = m_stack.Count - 1;
            var returnValue = m_stack[lastIndex];
            m_stack.RemoveAt(lastIndex);
            return returnValue;
        }

        public T Peek()
        {
            return m_stack[m_stack.Count - 1];
        }

        public void Clear()
        {
            m_stack.Clear();
        }
    }
}
