/*
 * Builds a plain-text listing of the "Status-Data" section of an instrument status dictionary. It
 * writes one key=value line per entry, in case-insensitive key order. Each call first resets to
 * unavailable with "Not available", so a missing section leaves that text showing.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class RunStatusSnapshotViewModel : ValidationBase
    {
        public string StatusText { get; private set; }

        public bool IsAvailable { get; set; }

        public void SetInstrumentStatus(SerializableSectionStringDictionary sectionStringDictionary)
        {
            if (sectionStringDictionary == null)
            {
                throw new ArgumentNullException(nameof(sectionStringDictionary));
            }

            // The reset is announced before parsing, so bindings never show stale data from an
            // earlier snapshot.
            IsAvailable = false;
            RaisePropertyChanged(() => IsAvailable);

            StatusText = "Not available";
            RaisePropertyChanged(() => StatusText);
            var sb = new StringBuilder();

            if (!sectionStringDictionary.TryGetValue("Status-Data", out Dictionary<string, string> keyValues))
            {
                return;
            }

            if (keyValues != null)
            {
                var keys = new List<string>(keyValues.Keys);
                // Ordinal, case-insensitive sort: keys "b", "A", "C" come out as A, b, C.
                keys.Sort(StringComparer.OrdinalIgnoreCase);

                foreach (var key in keys)
                {
                    sb.Append(key);
                    sb.Append('=');
                    sb.AppendLine(keyValues[key]);
                }
            }

            // A null value dictionary or an empty section leaves the builder empty, so IsAvailable
            // becomes false.
            IsAvailable = sb.Length > 0;
            RaisePropertyChanged(() => IsAvailable);

            // Even an empty builder replaces "Not available" with an empty string here. A change
            // notice is raised for StatusText.
            StatusText = sb.ToString();
            RaisePropertyChanged(() => StatusText);
        }
    }
}
