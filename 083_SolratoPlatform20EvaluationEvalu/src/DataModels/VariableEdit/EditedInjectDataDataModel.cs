/*
 * Overlays editable values on an original inject. Solution, Concentration, MolecularWeight,
 * ControlType, MixSolution, Dilution and the user-defined variables are read from an
 * InjectionEdits object, and every other property is read from the original. Values are read on
 * each property access rather than copied.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    internal class EditedInjectDataDataModel : InjectDataDataModel
    {
        private readonly InjectDataDataModel _original;

        internal InjectionEdits InjectionEdits { get; }

        internal EditedInjectDataDataModel(OriginalInjectDataDataModel original)
        {
            _original = original;
            // ToList copies the original's user-defined variables into a new read-only list here,
            // so this list is a snapshot taken at construction.
            InjectionEdits = new InjectionEdits(original,
                                                original.UserDefinedVariables
                                                        .Select(v => new EditedUserDefinedVariableData(v, false))
                                                        .ToList()
                                                        .AsReadOnly());
            // This line must follow the InjectionEdits assignment, because the collection reads
            // its variables from that object; if the two were swapped, the collection would
            // receive null.
            UserDefinedVariables = new EditedUserDefinedVariableCollection(InjectionEdits);
        }

        /// <summary>
        /// The overrides are sealed, so subclasses cannot change which properties come from the
        /// edits and which come from the original.
        /// </summary>
        public sealed override InjectionDataModelType InjectType => _original.InjectType;

        public sealed override string Solution => InjectionEdits.Solution.Value;

        internal sealed override ICollection<IUserDefinedVariable> UserDefinedVariables { get; }

        public sealed override int Index => _original.Index;

        public sealed override float? Concentration => InjectionEdits.Concentration.Value;

        public sealed override float? MolecularWeight => InjectionEdits.MolecularWeight.Value;

        public sealed override double StartTime => _original.StartTime;

        public sealed override double? StopTime => _original.StopTime;

        public sealed override double ReadyTime => _original.ReadyTime;

        public sealed override string Position => _original.Position;

        public sealed override string PlateIdentity => _original.PlateIdentity;

        public sealed override double? DissociationEndTime => _original.DissociationEndTime;

        public sealed override double Flow => _original.Flow;

        public sealed override ControlDataModelType ControlType => InjectionEdits.ControlType.Value;

        public sealed override short? ContactTime => _original.ContactTime;

        public sealed override short? DissociationTime => _original.DissociationTime;

        public sealed override string MixSolution => InjectionEdits.MixSolution.Value;

        public sealed override short? MixFraction => _original.MixFraction;

        public sealed override float? Dilution => InjectionEdits.Dilution.Value;

        public sealed override GxPInjectLocks GxPInjectLocks => _original.GxPInjectLocks;
    }
}
