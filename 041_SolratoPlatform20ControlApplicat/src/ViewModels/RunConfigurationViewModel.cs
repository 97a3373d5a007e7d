namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.Validation;

    /// <summary>
    /// ViewModel for the Run Configuration Data
    /// </summary>
    public class RunConfigurationViewModel : ValidationBase
    {
        /// <summary>
        /// Gets the configuration text.
        /// </summary>
        /// <value>The configuration text.</value>
        public string ConfigurationText { get; private set; }

        /// <summary>
        /// This wil transform the instrument configuration.
        /// </summary>
        public void SetInstrumentConfiguration(SerializableSectionStringDictionary sectionStringDictionary)
        {
            if (sectionStringDictionary == null)
            {
                // A null dictionary is rejected up front, so ConfigurationText keeps its previous
                // value.
                throw new ArgumentNullException("sectionStringDictionary");
            }

            var builder = new StringBuilder();

            foreach (var sectionPair in sectionStringDictionary)
            {
                //// Skip blank sections
                if (sectionPair.Key.Equals("Default") && sectionPair.Value.Count == 0)
                {
                    continue;
                }

                //// Skip Status-Data section
                if (sectionPair.Key.Equals("Status-Data", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Every section header is preceded by a blank line, so the text begins with a
                // newline, e.g. "\n[Optics]\nGain=5\n".
                builder.AppendLine();
                builder.Append("[");
                builder.Append(sectionPair.Key);
                builder.AppendLine("]");

                // A section with a null value still writes its header line with no entries.
                if (sectionPair.Value != null)
                {
                    foreach (KeyValuePair<string, string> pair in sectionPair.Value)
                    {
                        builder.Append(pair.Key);
                        builder.Append("=");
                        builder.AppendLine(pair.Value);
                    }
                }
            }

            this.ConfigurationText = builder.ToString();
        }
    }
}
