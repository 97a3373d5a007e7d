/*
 * Wraps one data-layer Instrument for display, exposing its name, address and id read live from
 * the wrapped entity, plus a label saying whether the address points at a local simulator. The
 * properties are read-only and nothing here raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ViewModels
{
    public class InstrumentViewModel : INotifyPropertyChanged
    {
        private readonly Instrument _instrument;

        public string Name
        {
            get { return _instrument.Name; }
        }

        public string Address
        {
            get { return _instrument.Address; }
        }

        public int InstrumentId
        {
            get { return _instrument.InstrumentId; }
        }

        public string InstrumentOrSimulator
        {
            get
            {
                return _instrument.Address.StartsWith("127.0.0.1", StringComparison.OrdinalIgnoreCase) ? "Simulator" : "Instrument";
            }
        }

        public InstrumentViewModel(Instrument instrument)
        {
            this._instrument = instrument;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
