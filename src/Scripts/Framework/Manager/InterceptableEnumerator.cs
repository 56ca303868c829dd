/*
 * Wraps an IEnumerator so that an exception thrown while it advances goes to one registered
 * handler and ends the iteration. With no handler registered, the exception is rethrown unchanged.
 */
using System;
using System.Collections;

namespace FSGameFrameWork
{
    /// <summary>
    /// 包装协程，协程内抛出的异常交给注册的处理块
    /// </summary>
    public class InterceptableEnumerator : IEnumerator
    {
        private IEnumerator m_Inner;
        private Action<Exception> m_CatchBlock;

        public InterceptableEnumerator(IEnumerator inner)
        {
            m_Inner = inner;
        }

        public object Current { get => m_Inner.Current; }

        public void RegisterCatchBlock(Action<Exception> catchBlock)
        {
            // Only one handler is kept; registering again replaces the previous one.
            m_CatchBlock = catchBlock;
        }

        public bool MoveNext()
        {
            try
            {
                return m_Inner.MoveNext();
            }
            catch (Exception e)
            {
                if (m_CatchBlock == null)
                {
                    throw;
                }
                m_CatchBlock(e);
                // Returning false ends the coroutine once the handler has run.
                return false;
            }
        }

        public void Reset()
        {
            m_Inner.Reset();
        }
    }
}
