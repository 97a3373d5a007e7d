/*
 * Abstract read-only description of one injection: its type, solution, concentration, timings,
 * flow, control type, mix and dilution settings and lock state. Subclasses supply every value
 * except the deposition volume.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public abstract class InjectDataDataModel : IInjectWindow
    {
        /// <summary>
        /// Internal, so only types in this assembly can derive from it.
        /// </summary>
        internal InjectDataDataModel()
        {
        }

        public abstract InjectionDataModelType InjectType { get; }
        public abstract string Solution { get; }
        /// <summary>
        /// Internal, so the user-defined variables are hidden from callers outside this assembly.
        /// </summary>
        internal abstract ICollection<IUserDefinedVariable> UserDefinedVariables { get; }
        public abstract int Index { get; }
        public abstract float? Concentration { get; }
        public abstract float? MolecularWeight { get; }
        public abstract double StartTime { get; }
        public abstract double? StopTime { get; }
        public abstract double ReadyTime { get; }
        public abstract string Position { get; }
        public abstract string PlateIdentity { get; }
        public abstract double? DissociationEndTime { get; }
        public abstract double Flow { get; }
        public abstract ControlDataModelType ControlType { get; }
        public abstract short? ContactTime { get; }
        public abstract short? DissociationTime { get; }
        public abstract string MixSolution { get; }
        public abstract short? MixFraction { get; }
        public abstract float? Dilution { get; }

        /// <summary>
        /// The run data records no deposition volume for an injection, so none is known.
        /// </summary>
        public int? DepositionVolume => null;

        public abstract GxPInjectLocks GxPInjectLocks { get; }
    }
}
