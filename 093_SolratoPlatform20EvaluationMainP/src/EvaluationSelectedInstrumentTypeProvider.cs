/*
 * Turns the runs chosen for a new evaluation into a sorted list of instrument type names. It
 * returns an empty list when no runs are chosen or when any chosen run has no instrument type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    internal sealed class EvaluationSelectedInstrumentTypeProvider : IDefaultMethodSelectedInstrumentTypeProvider
    {
        /// <summary>
        /// Holds only null, which stands for a run without an instrument type. Intersecting with it
        /// finds such runs.
        /// </summary>
        private static readonly IReadOnlyCollection<InstrumentType?> InHouseInstrumentTypes = new InstrumentType?[]
        {
            null
        };

        private readonly CreateNewEvaluationSelection _selection;

        public EvaluationSelectedInstrumentTypeProvider(CreateNewEvaluationSelection selection)
        {
            _selection = selection;
        }

        public IReadOnlyCollection<string> QuerySelectedInstrumentTypes()
        {
            ObservableCollection<FolderItemViewModel> selectedRuns = _selection.SelectedRuns;
            if (selectedRuns == null || selectedRuns.Any() == false)
            {
                return System.Array.Empty<string>();
            }

            List<InstrumentType?> instrumentTypes = selectedRuns.Select(r => r.InstrumentType).Distinct().ToList();
            // For example, runs of types B, A and null give an empty result. Runs of types B, A
            // and B give A and B, ordered by enum value rather than by name.
            if (instrumentTypes.Intersect(InHouseInstrumentTypes).Any())
            {
                return System.Array.Empty<string>();
            }

            return instrumentTypes.Where(t => t.HasValue).OrderBy(t => t.Value).Select(t => t.Value.ToString()).ToList();
        }
    }
}
