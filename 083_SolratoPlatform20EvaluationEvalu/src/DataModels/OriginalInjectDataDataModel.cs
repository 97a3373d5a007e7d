/*
 * Immutable injection description whose values are all fixed by the constructor and never change
 * afterwards. It is created only within this assembly and seals every overridden property, so no
 * further subclass can replace those values.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class OriginalInjectDataDataModel : InjectDataDataModel
    {
        /// <summary>
        /// Each argument is copied into the matching get-only property; no value is checked, so
        /// nulls for strings and nullable numbers are kept as given.
        /// </summary>
        internal OriginalInjectDataDataModel(InjectionDataModelType injectType, string solution, ICollection<IUserDefinedVariable> userDefinedVariables, int index, float? concentration, float? molecularWeight, double startTime, double? stopTime, double readyTime, string position, string plateIdentity, double? dissociationEndTime, double flow, ControlDataModelType controlType, short? contactTime, short? dissociationTime, string mixSolution, short? mixFraction, float? dilution, GxPInjectLocks gxPInjectLocks)
        {
            ControlType = controlType;
            Flow = flow;
            Position = position;
            PlateIdentity = plateIdentity;
            MolecularWeight = molecularWeight;
            Concentration = concentration;
            Index = index;
            // The collection object is kept as passed, so it is shared with the caller and is not
            // a copy.
            UserDefinedVariables = userDefinedVariables;
            Solution = solution;
            InjectType = injectType;
            StopTime = stopTime;
            ReadyTime = readyTime;
            StartTime = startTime;
            DissociationEndTime = dissociationEndTime;
            ContactTime = contactTime;
            DissociationTime = dissociationTime;
            MixSolution = mixSolution;
            MixFraction = mixFraction;
            Dilution = dilution;
            GxPInjectLocks = gxPInjectLocks;
        }

        /// <summary>
        /// Sealed, so classes deriving from this one cannot override any of these values; the
        /// remaining properties are sealed the same way.
        /// </summary>
        public sealed override InjectionDataModelType InjectType { get;}
        public sealed override string Solution { get;}
        internal sealed override ICollection<IUserDefinedVariable> UserDefinedVariables { get;}

        public sealed override int Index { get;}
        public sealed override float? Concentration { get;}
        public sealed override float? MolecularWeight { get;}
        public sealed override double StartTime { get;}
        public sealed override double? StopTime { get;}
        public sealed override double ReadyTime { get;}
        public sealed override string Position { get;}
        public sealed override string PlateIdentity { get;}
        public sealed override double? DissociationEndTime { get;}
        public sealed override double Flow { get;}
        public sealed override ControlDataModelType ControlType { get;}
        public sealed override short? ContactTime { get;}
        public sealed override short? DissociationTime { get;}
        public sealed override string MixSolution { get;}
        public sealed override short? MixFraction { get;}
        public sealed override float? Dilution { get;}
        public sealed override GxPInjectLocks GxPInjectLocks { get;}
    }
}
