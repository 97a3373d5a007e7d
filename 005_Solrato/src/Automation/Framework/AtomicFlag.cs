/*
 * Thread-safe boolean stored as an int so Interlocked.Exchange can swap it atomically.
 */
using System.Threading;

namespace Solrato.Automation.Framework
{
    internal sealed class AtomicFlag
    {
        public const int False = 0;
        public const int True = 1;
        private int _flag;


        public AtomicFlag(bool initialState)
        {
            _flag = initialState ? True : False;
        }

        public bool IsSet => _flag == True;

        public bool TryClear()
        {
            return Interlocked.Exchange(ref _flag, False) == True;
        }

        public bool TrySet()
        {
            // Exchange returns the old value, so only the one caller that flips the flag from
            // False to True gets true.
            return Interlocked.Exchange(ref _flag, True) == False;
        }
    }
}
