/*
 * Two row types for response tables. ResponseTableRow holds preformatted strings, and its Time and
 * Response properties raise change notifications through SetAndRaise. ResponseTableRowMk2 wraps a
 * CurveResponseReading and formats values each time a property is read. Its SetReading swaps the
 * reading and raises all properties, so an existing row can show a new reading point without being
 * rebuilt. IsLastRowInGroup is fixed at construction.
 */
using System;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.ApplicationManagement.Models.Responses;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Responses
{
    public class ResponseTableRow : PropertyChangedNotifier
    {
        private string _time;
        private string _response;
        public string FlowCell { get; }

        public string Time
        {
            get { return _time; }
            set { SetAndRaise(value, () => Time, ref _time); }
        }

        public string Response
        {
            get { return _response; }
            set { SetAndRaise(value, () => Response, ref _response); }
        }

        public ResponseTableRow(string flowCell, string time, string response)
        {
            FlowCell = flowCell;
            Time = time;
            Response = response;
        }
    }

    public sealed class ResponseTableRowMk2 : PropertyChangedNotifier
    {
        private CurveResponseReading _reading;

        public ResponseTableRowMk2(CurveResponseReading reading, bool lastRowInGroup)
        {
            // Null readings are rejected both here and in SetReading, so the getters can
            // dereference _reading without checks.
            _reading = reading ?? throw new ArgumentNullException(nameof(reading));
            IsLastRowInGroup = lastRowInGroup;
        }

        public void SetReading(CurveResponseReading reading)
        {
            _reading = reading ?? throw new ArgumentNullException(nameof(reading));
            // Every displayed value derives from _reading, so all properties are re-announced.
            RaiseAllPropertiesChanged();
        }

        public string CurveName
        {
            get { return _reading.CurveName; }
        }

        public string AlignmentTime
        {
            get { return Formatter.WithDecimals(_reading.AlignmentTime, 1); }
        }

        public string ResponseTime
        {
            // A NaN response time shows as an empty cell. Any other value is shown with one
            // decimal place.
            get { return !double.IsNaN(_reading.ResponseTime) ? Formatter.WithDecimals(_reading.ResponseTime, 1) : ""; }
        }

        public string RelativeResponse
        {
            get { return Formatter.WithDecimals(_reading.RelativeResponse, 1); }
        }

        public string Name
        {
            get { return _reading.Name; }
        }

        /// <summary>
        /// Set only by the constructor, so SetReading leaves the group marker unchanged.
        /// </summary>
        public bool IsLastRowInGroup { get; }
    }
}
