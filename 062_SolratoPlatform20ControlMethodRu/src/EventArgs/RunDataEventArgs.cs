/*
 * Hands one run-level metadata item to clients together with the method's client data. A
 * RunningBuffer item also exposes its text through RunningBuffer.
 */
using System;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Method run data event args.
    /// </summary>
    public class RunDataEventArgs : MethodBaseEventArgs
    {
        #region Edit Properties
        
        public MetadataItem Metadata { get; private set; }

        public string RunningBuffer { get; private set; }

        #endregion Edit Properties

        internal RunDataEventArgs(object theClientMethodData, MetadataItem runMetadata) : base()
        {
            RunningBuffer = null;
            // The name match ignores case. Any other item leaves RunningBuffer null, and
            // runMetadata must not be null because its Name is read.
            if (runMetadata.Name.Equals("RunningBuffer", StringComparison.OrdinalIgnoreCase))
            {
                RunningBuffer = runMetadata.TextValue;
            }

            ClientMethodData = theClientMethodData;
            Metadata = runMetadata;
        }

    }
}
