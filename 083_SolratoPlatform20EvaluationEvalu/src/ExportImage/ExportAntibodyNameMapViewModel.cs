/*
 * Describes the antibody name map shown in an image export: a fixed key, group name and column
 * title, plus the list of short-to-full name pairs. The public constructor always passes true, so
 * the layout is vertical; horizontal could only come through the private constructor.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public class ExportAntibodyNameMapViewModel
        : PropertyChangedNotifier, IImageViewModel
    {
        /// <summary>
        /// Constant returned by Key, so every instance has the same key.
        /// </summary>
        private const string AntibodyNamMapExportKey = "Antibody_name_map_for_export_key";

        public string Key => AntibodyNamMapExportKey;

        public bool ShowInExport => true;

        public string GroupName => "Antibody name map";

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "View model property.")]
        public string Title => "No:   Antibody name";

        public List<AntibodyShortAndFullNameViewModel> AntibodyShortAndFullNameItems { get; }

        public Orientation Orientation { get; }

        public ExportAntibodyNameMapViewModel(List<AntibodyShortAndFullNameViewModel> antibodyShortAndFullNameItems)
            : this(antibodyShortAndFullNameItems, true)
        {
        }

        /// <summary>
        /// Keeps the caller's list reference as given.
        /// </summary>
        private ExportAntibodyNameMapViewModel(
            List<AntibodyShortAndFullNameViewModel> antibodyShortAndFullNameItems,
            bool isVerticalOrientation)
        {
            AntibodyShortAndFullNameItems = antibodyShortAndFullNameItems;
            // True maps to vertical and false to horizontal.
            Orientation = isVerticalOrientation ? Orientation.Vertical : Orientation.Horizontal;
        }
    }
}
