/*
 * Collects exceptions as ExceptionDispatchInfo so they can be logged or rethrown later with their
 * original stack traces. Work is run through CaptureExceptionInfo or the Add overloads, and the
 * collection is then ended with LogExceptions, Throw or LogAndThrow. The Add methods return this,
 * so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using Solrato.Platform20.Common.ExceptionManagement;

namespace Solrato.Platform20.Common.RecoverableErrors
{
    public sealed class CaughtExceptions
    {
        private List<ExceptionDispatchInfo> CapturedExceptions { get; } = new();

        public CaughtExceptions Add(Exception ex)
        {
            CapturedExceptions.Add(ExceptionDispatchInfo.Capture(ex));
            return this;
        }

        public CaughtExceptions Add(IEnumerable<Exception> exceptions)
        {
            foreach (var ex in exceptions)
            {
                CapturedExceptions.Add(ExceptionDispatchInfo.Capture(ex));
            }
            return this;
        }

        public CaughtExceptions Add(ExceptionDispatchInfo ex)
        {
            CapturedExceptions.Add(ex);
            return this;
        }

        public bool HasCapturedException => CapturedExceptions.Count > 0;

        public string ErrorMessages
        {
            get
            {
                var result = string.Empty;
                foreach (var ex in CapturedExceptions)
                {
                    // Messages are joined with no separator, so "A" and "B" yield "AB"; an empty
                    // collection yields an empty string.
                    result += ex.SourceException.Message;
                }
                return result;
            }
        }

        public void CaptureExceptionInfo(Action action)
        {
            try
            {
                // Any exception from the action is stored instead of propagating.
                action.Invoke();
            }
            catch (Exception ex)
            {
                Add(ex);
            }
        }

        public CaughtExceptions LogExceptions()
        {
            foreach (var info in CapturedExceptions)
            {
                try
                {
                    // Each captured exception is rethrown and caught again so that
                    // ExceptionManager logs it with its stack trace restored.
                    info.Throw();
                }
                catch (Exception ex)
                {
                    ExceptionManager.Instance.LogException(ex);
                }
            }
            return this;
        }

        public void Throw()
        {
            // One captured exception is rethrown as itself with its original trace; two or more
            // are wrapped in an AggregateException; none means nothing is thrown.
            if (CapturedExceptions.Count == 1)
            {
                CapturedExceptions[0].Throw();
            }
            else if (CapturedExceptions.Count > 1)
            {
                throw new AggregateException(CapturedExceptions.Select(e => e.SourceException));
            }
        }

        public void LogAndThrow()
        {
            // Logging comes first because Throw does not return when anything was captured.
            LogExceptions();
            Throw();
        }
    }
}
