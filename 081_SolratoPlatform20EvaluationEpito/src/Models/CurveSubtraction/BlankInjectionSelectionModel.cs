/*
 * Lets a caller read and change the blank injection used for subtraction, and lists the
 * candidates. The selection lives in the BlankInjectionModel held by the shared
 * BlankInjectionProvider. A change made here is therefore what the provider reports on its next
 * lookup.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public class BlankInjectionSelectionModel
    {
        private readonly BlankInjectionProvider _blankInjectionProvider;
        private readonly EpitopeBinningInjectionAssignmentsProvider _epitopeBinningInjectionAssignmentsProvider;

        public BlankInjectionSelectionModel(BlankInjectionProvider blankInjectionProvider, EpitopeBinningInjectionAssignmentsProvider epitopeBinningInjectionAssignmentsProvider)
        {
            _blankInjectionProvider = blankInjectionProvider;
            _epitopeBinningInjectionAssignmentsProvider = epitopeBinningInjectionAssignmentsProvider;
        }

        public InjectionTypeAndIndexAndSubInjectionModel SelectedBlankInjection
        {
            get { return _blankInjectionProvider.BlankInjectionModel.BlankInjection; }
            set
            {
                // An equal value skips the write; otherwise the existing object is updated with
                // Assign rather than replaced, so every holder of that reference sees the new
                // selection.
                if (Equals(_blankInjectionProvider.BlankInjectionModel.BlankInjection, value))
                {
                    return;
                }

                _blankInjectionProvider.BlankInjectionModel.BlankInjection.Assign(value);
            }
        }

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> BlankInjections
        {
            get
            {
                // Candidates are the secondary antibody injections from the separated
                // sub-injections of the current assignments, and they are read again on each
                // access.
                return _epitopeBinningInjectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.SecondaryAntibodyInjections;
            }
        }
    }
}
