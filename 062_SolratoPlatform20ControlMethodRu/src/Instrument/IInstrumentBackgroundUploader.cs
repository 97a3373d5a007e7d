/*
 * Declares a disposable uploader that starts reading a named text file from the instrument and
 * reports through ReadyCallbackHandler.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;

    public interface IInstrumentBackgroundUploader : IDisposable {
        void StartUploadTextFileFromInstrument(string instrumentFileName, ReadyCallbackHandler readyHandler);
    }
}
