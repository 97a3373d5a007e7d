/*
 * Outcome of an instrument activity request: success, cancellation or error, together with the
 * request id, two error texts and a process-immediately flag. New instances default to Success, an
 * empty id and false.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    using System;

    public class InstrumentActivityRequestResult
    {
        public enum ResultType { Success, Canceled, Error }

        public ResultType Result { get; set; }
        public Guid RequestId { get; set; }

        public string ErrorText { get; set; }
        public string ErrorTextDetailed { get; set; }

        public bool ProcessImmediately { get; set; }

        public InstrumentActivityRequestResult()
        {
            Result = ResultType.Success;
            RequestId = Guid.Empty;
            ProcessImmediately = false;
        }
    }
}
