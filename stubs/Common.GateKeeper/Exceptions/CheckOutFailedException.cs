// Stand-in for the Common.GateKeeper licence client, which always refuses: a refused checkout with its FLEXlm error code.
using System;

namespace Common.GateKeeper.Exceptions
{
    public class CheckOutFailedException : ApplicationException
    {
        public CheckOutFailedException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
