using System;
using System.Collections.Generic;
using System.Threading;
using Solrato.Platform20.Control.MethodRun.Exceptions;


using System.Diagnostics.CodeAnalysis;

#nullable disable 


#pragma warning disable CS1591

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// The collection of unhandled exceptions between runner cycles. 
    /// </summary>
    class UnhandledExceptionManager
    {
        public int Count
        {
            get
            {
                lock (this)
                {
                    return _reportedExceptions.Count + _unreportedExceptions.Count;
                }
            }
        }

        private int _maxExceptions;
        private int _exceptionCounter;
        private List<Exception> _reportedExceptions = new List<Exception>();
        private List<Exception> _unreportedExceptions = new List<Exception>();

        /// <summary>
        /// exceptions of type MdlErrorException or RuntimeException are counted as reported exceptions
        /// others as unreported exceptions.  The counting of exceptions start with 1.
        /// </summary>
        public UnhandledExceptionManager(int maxExceptions)
        {
            _maxExceptions = maxExceptions;
        }

        /// <returns> false if the exception is ignored due to the number of exceptions exceeded max</returns>
        public bool TryLogException(Exception theException, bool isToBeReported)
        {
            // The count is raised before the capacity check, so dropped exceptions still count
            // until Clear resets it.
            if (Interlocked.Add(ref _exceptionCounter, 1) > _maxExceptions)
                return false;

            lock (this)
            {
                if (isToBeReported)
                    _reportedExceptions.Add(theException);
                else
                    _unreportedExceptions.Add(theException);
            }
            return true;
        }

        public Exception GetUnhandledException(int fecthMaxExceptions)
        {
            lock (this)
            {
                // Returns no of all mixed reported and unreported.
                if (Count == 0)
                    return null;
                // Unreported exceptions come first, so they survive truncation to
                // fecthMaxExceptions.
                var theExceptions = new List<Exception>(_unreportedExceptions);
                theExceptions.AddRange(_reportedExceptions);

                while(theExceptions.Count > fecthMaxExceptions)
                    theExceptions.RemoveRange(fecthMaxExceptions, theExceptions.Count - fecthMaxExceptions);
                // A single exception is returned bare, not wrapped in AggregateException.
                if (theExceptions.Count == 1)
                    return theExceptions[0];
                return new AggregateException(theExceptions);
            }
        }

        internal void Clear()
        {
            lock (this)
            {
                _exceptionCounter = 0;
                _unreportedExceptions.Clear();
                _reportedExceptions.Clear();
            }

        }
    }
}
#pragma warning restore CS1591
