using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Control.MethodRun;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for registered IInstrumentMethod callbacks.
    /// </summary>
    public interface IInstrumentMethod
    {
        /// <summary>
        /// The MdlMethod object that is the instrument's representation of the method.
        /// </summary>
        MdlMethod MdlMethod { get; }

        /// <summary>
        /// Collection containing method trace items fetched from main method. All trace items are stored in agregation.
        /// </summary>
        NotificationCollection<MethodRunTraceItem> MainMethodTraceItems { get; }

        /// <summary>
        /// Collection containing method trace items fetched from cycle methods. All trace items are stored in agregation.
        /// </summary>
        NotificationCollection<MethodRunTraceItem> CycleMethodTraceItems { get; }

        /// <summary>
        /// Indicates if the method contains stoppable injection commands (injections with iterations set to inifinity).
        /// </summary>
        bool HasStoppableInjections { get; }
    }
}
