/*
 * Turns the curves' stored response readings and the current ruler positions into readouts.
 * Current readouts are computed on demand for the selected curves, and saved ones are grouped by
 * name and alignment value. Saving or removing changes the curves' ResponseReadings collections
 * and then calls the save service. CurrentReadings and SaveCurrentReadings use the selection and
 * reading point set last, and the selection starts empty.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Responses
{
    /// <summary>
    /// Readouts of the shown curves: the current ones for the selected curves at the active reading
    /// point, and the saved ones (the curves' ResponseReadings), saved and removed through the save
    /// service. Readouts saved together share name and alignment value and form one group.
    /// </summary>
    public class ResponseModel
    {
        private readonly List<CurveModel> _curves;
        private readonly ISaveService _saveService;
        private List<CurveModel> _selection = new List<CurveModel>();
        /// <summary>
        /// Until SetActiveReadingPoint is called, alignment is at 0 and the response time is NaN.
        /// </summary>
        private ResponseReadingTime _readingTime = new ResponseReadingTime(0, double.NaN);

        public ResponseModel(IEnumerable<CurveModel> curves, ISaveService saveService)
        {
            _curves = curves.ToList();
            _saveService = saveService;
        }

        public bool AllowsModification => _saveService != null && _saveService.SavingSupported;

        /// <summary>
        /// Relative response is Y at the response time minus Y at the alignment time: 105 at
        /// response and 100 at alignment give 5. Current readouts get an empty name.
        /// </summary>
        public IEnumerable<CurveResponseReading> CurrentReadings => _selection.Select(c =>
            new CurveResponseReading(c.Name, "", _readingTime.AlignmentTime, _readingTime.ResponseTime,
                c.YValueAt(_readingTime.ResponseTime) - c.YValueAt(_readingTime.AlignmentTime)));

        public IEnumerable<ResponseReadingGroup> AllSavedReadings
        {
            get
            {
                var groups = new List<ResponseReadingGroup>();
                var keys = new List<KeyValuePair<string, double>>();
                // Readings with a non-zero id come first, in ascending id order; id 0 readings
                // sort last and keep their curve order, since OrderBy is stable.
                foreach (var reading in _curves.SelectMany(c => c.Curve.ResponseReadings).OrderBy(r => r.ResponseReadingId == 0).ThenBy(r => r.ResponseReadingId))
                {
                    // Readings from any curve with the same name (null counted as empty) and the
                    // same alignment value join one group; groups appear in the order of their
                    // first reading.
                    var key = new KeyValuePair<string, double>(reading.Name ?? "", reading.AlignmentValue);
                    var index = keys.IndexOf(key);
                    if (index < 0)
                    {
                        keys.Add(key);
                        groups.Add(new ResponseReadingGroup());
                        index = groups.Count - 1;
                    }
                    groups[index].Add(reading);
                }
                return groups;
            }
        }

        public void SetSelection(IEnumerable<CurveModel> curves)
        {
            _selection = curves.ToList();
        }

        public void SetActiveReadingPoint(ResponseReadingTime readingTime)
        {
            _readingTime = readingTime;
        }

        public SaveResult SaveCurrentReadings(string comment)
        {
            var added = new List<ResponseReading>();
            foreach (var curve in _selection)
            {
                var reading = new ResponseReading
                {
                    Name = comment,
                    AlignmentValue = _readingTime.AlignmentTime,
                    ResponseValue = curve.YValueAt(_readingTime.ResponseTime) - curve.YValueAt(_readingTime.AlignmentTime),
                    Curve = curve.Curve,
                };
                // Each new reading is attached to its curve before saving, one per selected curve;
                // with an empty selection nothing is added, but TrySave still runs.
                curve.Curve.ResponseReadings.Add(reading);
                added.Add(reading);
            }

            var result = _saveService.TrySave();
            if (result != SaveResult.Success)
            {
                // What did not reach the database is not shown as saved.
                foreach (var reading in added)
                {
                    reading.Curve.ResponseReadings.Remove(reading);
                }
            }
            return result;
        }

        public SaveResult RemoveReadingGroups(IEnumerable<ResponseReadingGroup> groups)
        {
            // The entities are copied to a list before the curves' collections change; nothing is
            // put back if TrySave fails.
            foreach (var reading in groups.SelectMany(g => g.Entities).ToList())
            {
                reading.Curve.ResponseReadings.Remove(reading);
                _saveService.MarkForDelete(reading);
            }
            return _saveService.TrySave();
        }
    }
}
