/*
 * Extends the key-value monitor with typed reads of cached values as double, bool, float or
 * string. Each type has a Get form and a Try form that returns bool and hands the value back in an
 * out parameter.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using System;
    using System.Diagnostics.CodeAnalysis;

    public interface IInstrumentCachedKeyValueMonitor : IInstrumentKeyValueMonitor, IDisposable {
        double GetDouble(string key);

        /// <summary>
        /// These suppressions stop the analyzer flagging type names such as bool and float in
        /// member names.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        bool GetBool(string key);

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float")]
        float GetFloat(string key);

        string GetString(string key);

        bool TryGetDouble(string key, out double value);

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        bool TryGetBool(string key, out bool value);

        bool TryGetFloat(string key, out float value);

        bool TryGetString(string key, out string value);
    }
}
