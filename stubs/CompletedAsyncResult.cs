// Part of the stand-ins for XNA's GamerServices and Storage: the result of an operation that
// completes at once, since there is no guide or device selector to wait for here.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An IAsyncResult that is complete when it is made, and calls its callback at once
    /// </summary>
    internal class CompletedAsyncResult : IAsyncResult
    {
        private object state;
        private object result;

        public CompletedAsyncResult(object result, AsyncCallback callback, object state)
        {
            this.result = result;
            this.state = state;
            if (callback != null)
                callback(this);
        }

        public object Result
        {
            get { return result; }
        }

        public object AsyncState
        {
            get { return state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
