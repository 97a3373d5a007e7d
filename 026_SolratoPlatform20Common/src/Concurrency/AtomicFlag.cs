using System.Threading;

namespace Solrato.Platform20.Common.Concurrency
{
    /// <summary>
    /// Flag that can support atomic modifications.
    /// </summary>
    public sealed class AtomicFlag
    {
        /// <summary>
        /// Stored as int because Interlocked works on int and not on bool.
        /// </summary>
        private const int TrueFlag = 1;
        private const int FalseFlag = 0;

        private volatile int _flag;

        public AtomicFlag(bool initialState)
        {
            _flag = initialState ? TrueFlag : FalseFlag;
        }



        /// <returns>True if was set by this call; false if was already set.</returns>
        public bool TrySet()
        {
            // Only one of several concurrent callers gets true, which makes it usable as a
            // run-once guard.
            return Interlocked.CompareExchange(ref _flag, TrueFlag, FalseFlag) == FalseFlag;
        }

        /// <returns>True if was unset by this call; false if was already unset.</returns>
        public bool TryUnset()
        {
            return Interlocked.CompareExchange(ref _flag, FalseFlag, TrueFlag) == TrueFlag;
        }

        public void Set()
        {
            Interlocked.Exchange(ref _flag, TrueFlag);
        }

        public void Unset()
        {
            Interlocked.Exchange(ref _flag, FalseFlag);
        }

        public bool IsSet
        {
            get
            {
                return _flag == TrueFlag;
            }
        }

        public static implicit operator bool(AtomicFlag flag)
        {
            return flag.IsSet;
        }

        /// <summary>
        /// Each conversion creates a new flag, so assigning a bool replaces the instance instead of
        /// setting the shared one.
        /// </summary>
        public static implicit operator AtomicFlag(bool flag)
        {
            return new AtomicFlag(flag);
        }
    }
}
