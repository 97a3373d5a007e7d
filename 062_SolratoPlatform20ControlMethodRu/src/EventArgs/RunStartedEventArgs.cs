using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Method run started event args.
    /// </summary>
    /// <remarks>Can be used to optionally cancel the run</remarks>
    public class RunStartedEventArgs : MethodBaseEventArgs
    {
        private readonly bool _isResultDataGenerated;

        #region Edit Properties

        public MdlMethod Method { get; internal set; }

        /// <summary>
        /// Starts false, and a handler may set it to true.
        /// </summary>
        public bool Cancel { get; set; }

        public bool IsResultDataGenerated()
        {
            return _isResultDataGenerated;
        }

        #endregion Edit Properties

        /// <summary>
        /// Only the framework code will create event objects
        /// </summary>
        public RunStartedEventArgs(MdlMethod theMethod)
        {
            if (theMethod == null)
            {
                throw new ArgumentNullException(nameof(theMethod));
            }

            Cancel = false;
            Method = theMethod;
            // Read once at construction, so later changes to the method are not reflected.
            _isResultDataGenerated = theMethod.IsResultDataGenerated();
        }
    }
}
