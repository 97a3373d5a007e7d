/*
 * Wraps COM failure codes in an exception whose message ends with a colon and the text
 * Utils.ErrorCodeToMessage gives for the code. The code is also kept as an HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Solrato.CompoundFile.IO
{
    public class CompoundFileException : COMException
    {
        /// <summary>
        /// Has the same name as the inherited int ErrorCode but the HRESULT type, so it hides that
        /// member.
        /// </summary>
        public HRESULT ErrorCode { get; private set; }

        private static string EmbedErrorCodeInMessage(string message, uint errorCode)
        {
            return String.Format("{0}:{1}", message, Utils.ErrorCodeToMessage(errorCode));
        }

        /// <summary>
        /// Reinterprets the signed code bit for bit before lookup, so -2147024891 becomes
        /// 2147942405.
        /// </summary>
        private static string EmbedErrorCodeInMessage(string message, int errorCode)
        {
            return EmbedErrorCodeInMessage(message, (uint)errorCode);
        }

        /// <summary>
        /// Keeps the original exception as InnerException and puts the caller's message before its
        /// decoded code.
        /// </summary>
        public CompoundFileException(string message, COMException rebuildException)
            : base(EmbedErrorCodeInMessage(message, rebuildException.ErrorCode), rebuildException)
        {
            ErrorCode = (HRESULT)rebuildException.ErrorCode;
        }
        public CompoundFileException(COMException rebuildException)
            : base(EmbedErrorCodeInMessage(rebuildException.Message, rebuildException.ErrorCode), rebuildException)
        {
            ErrorCode = (HRESULT)rebuildException.ErrorCode;
        }

        public CompoundFileException(string message, uint errorCode)
            : base(EmbedErrorCodeInMessage(message, errorCode), (int)errorCode)
        {
            ErrorCode = (HRESULT)errorCode;
        }
        public CompoundFileException(string message, HRESULT errorCode)
            : base(EmbedErrorCodeInMessage(message, (uint)errorCode), (int)errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
