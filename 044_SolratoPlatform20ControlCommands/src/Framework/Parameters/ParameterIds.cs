/*
 * Central catalog of parameter identities: fixed entries are static members, and lettered or
 * numbered variants are built by helpers that append a letter from GetChar or a number. Because
 * ParameterId equality looks only at Id, entries that share Id text compare equal and collide as
 * dictionary keys despite different names: PlateRackId with PlateId, and MolecularWeight with
 * MolecularWeightBase. Members declared with => build a new value on each access, while those with
 * an initializer are created once. IsDualPartAParameter checks a name against a fixed set of
 * letter-A variants made by the same helpers.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public static class ParameterIds
    {
        /// <summary>
        /// Plain string constant, not a ParameterId; it converts implicitly wherever a ParameterId
        /// is expected.
        /// </summary>
        public const string Invalid = "#INVALID PARAMETER ID DO NOT USE#";

        /// <summary>
        /// Shares Id "Plate id" with PlateId, so the two are equal; only the names differ, with
        /// "Rack id" as the alternative.
        /// </summary>
        public static ParameterId PlateRackId => new ParameterId("Plate id", "Plate/rack id", "Plate/rack id", "Rack id");

        public static ParameterId PlateId => new ParameterId("Plate id", "Plate id");

        /// <summary>
        /// Id carries no unit; the unit is only in DisplayName, and the unit-free name doubles as
        /// AlternativeName.
        /// </summary>
        public static ParameterId FlowRate => new ParameterId("Flow rate", "Flow rate (µl/min)", "Flow rate");

        public static ParameterId IsDissociationTimeVariable = (ParameterId)"Is dissociation time variable";

        public static ParameterId ContactTime => new ParameterId("Contact time", "Contact time (s)", "Contact time");

        public static ParameterId DissociationTime => new ParameterId("Dissociation time", "Dissociation time (s)", "Dissociation time");

        public static ParameterId Concentration => new ParameterId("Concentration", "Concentration", "Concentration", "Conc");

        /// <summary>
        /// Members initialized from a string use the one-name form, so DisplayName, the unit-free
        /// name and AlternativeName all equal the Id text.
        /// </summary>
        public static ParameterId Dilution { get; } = "Dilution";

        public static ParameterId MolecularWeight => new ParameterId("Molecular weight", "Molecular weight (Da)", "Molecular weight", "MW");

        public static ParameterId Solution { get; } = "Solution";

        /// <summary>
        /// Two-argument form: the unit-free and alternative names are also "Wait time (s)", unit
        /// included.
        /// </summary>
        public static ParameterId WaitTime => new ParameterId("Wait time", "Wait time (s)");

        public static ParameterId IsMix { get; } = "Is Mix";

        public static ParameterId MixSolution { get; } = "Mix solution";
        
        public static ParameterId MixFraction => new ParameterId("Mix fraction", "Mix fraction (%)", "Mix fraction");

        public static ParameterId InjectionType { get; } = "Injection Type";

        public static ParameterId HighViscousity { get; } = "High Viscousity";

        public static ParameterId Position { get; } = "Position";

        public static ParameterId PositionPredip { get; } = "Predip position";

        public static ParameterId PositionPredipMixSolution { get; } = "Predip mix solution position";

        public static ParameterId PositionMix { get; } = "Mix position";
        
        public static ParameterId PositionMixSolution { get; } = "Mix solution position";

        public static ParameterId StabilizationPeriod { get; } = "Stabilization period";

        /// <summary>
        /// The unit-free and alternative names drop the "B" that Id keeps.
        /// </summary>
        public static ParameterId AnalyteSolutionB = new ParameterId("Analyte solution B", "Analyte solution B", "Analyte solution");

        public static ParameterId AnalytePositionB = new ParameterId("Analyte position B", "Analyte position B", "Analyte position");

        /// <summary>
        /// Unlike ContactTime or FlowRate, this Id and the two pre- and post-analyte Ids below
        /// include the unit text, so a lookup by Id needs "(µl)" or "(s)"; only the unit-free names
        /// omit it.
        /// </summary>
        public static ParameterId DepositionVolume = new ParameterId("Deposition volume (µl)", "Deposition volume (µl)", "Deposition volume");

        public static ParameterId FlankingPosition = new ParameterId("Flanking position A", "Flanking position A", "Flanking position");

        public static ParameterId PreAnalyteContactTime = new ParameterId("Pre-analyte contact time (s)", "Pre-analyte contact time (s)", "Pre-analyte contact time");

        public static ParameterId PostAnalyteContactTime = new ParameterId("Post-analyte contact time (s)", "Post-analyte contact time (s)", "Post-analyte contact time");

        public static ParameterId IsConcentrationVariable { get; } = "Is concentration variable";

        public static ParameterId IsContactTimeVariable { get; } = "Is contact time variable";

        public static ParameterId IsFlowRateVariable { get; } = "Is flow rate variable";

        public static ParameterId IsMolecularWeightVariable { get; } = "Is molecular weight variable";

        public static ParameterId IsSolutionVariable { get; } = "Is solution variable";

        public static ParameterId IsDilutionFactorVariable { get; } = "Is dilution factor variable";

        public static ParameterId IsMixSolutionVariable { get; } = "Is mix solution variable";

        public static ParameterId IsMixFractionVariable { get; } = "Is mix fraction variable";

        public static ParameterId IsRepetitionsVariable { get; } = "Is repetitions variable";

        /// <summary>
        /// Is the stabilization period enabled?
        /// </summary>
        public static ParameterId UseStabilizationPeriod { get; } = "Use stabilization period";

        /// <summary>
        /// Is the position for predip for mix solution inject
        /// </summary>
        public static ParameterId UsePredipMixSolutionPosition { get; } = "Use predip mix solution position";

        /// <summary>
        /// Is predip enabled?
        /// </summary>
        public static ParameterId IsPredipEnabled { get; } = "Is predip enabled";

        /// <summary>
        /// Is the position for predip from the flow path enabled?
        /// </summary>
        public static ParameterId UsePredipPosition { get; } = "Use predip position";
        
        /// <summary>
        /// Is mix enabled?
        /// </summary>
        public static ParameterId IsMixEnabled { get; } = "Is mix enabled";

        /// <summary>
        /// Is flow enabled?
        /// </summary>
        public static ParameterId IsFlowRateEnabled { get; } = "Is flow rate enabled";

        /// <summary>
        /// Use running buffer?
        /// </summary>
        public static ParameterId UseRunningBuffer { get; } = "Use running buffer";

        /// <summary>
        /// How many solutions per cycle should be used for kinetics?
        /// </summary>
        public static ParameterId NumberOfSolutionsPerCycle { get; } = "Number of solutions per cycle";

        /// <summary>
        /// What are the concentration ratios of the solutions used for kinetics?
        /// </summary>
        public static ParameterId ConcentrationsPerCycle { get; } = "Concentrations per cycle";

        public static ParameterId NumberOfInjections { get; } = "Number of injections";

        public static ParameterId PreWash { get; } = "Pre-wash";

        public static ParameterId WashPositionIae { get; } = "Wash position";

        public static ParameterId IsWashSolutionIaeVariable { get; } = "Is Inject and elute wash solution variable";

        /// <summary>
        /// Id and DisplayName differ in wording, not only by a unit; the other three names are
        /// "Wash solution".
        /// </summary>
        public static ParameterId WashSolutionIae => new ParameterId("InjectAndElute Wash solution", "Wash solution");

        public static ParameterId ElutionPosition { get; } = "Eluent position";

        public static ParameterId IsElutionSolutionVariable { get; } = "Is elution solution variable";

        public static ParameterId ElutionSolution { get; } = "Eluent solution";

        public static ParameterId AnalyteSolution { get; } = "Analyte solution";

        public static ParameterId DepositionPosition { get; } = "Deposition position";

        public static ParameterId IsDepositionSolutionVariable { get; } = "Is deposition solution variable";

        public static ParameterId DepositionSolution { get; } = "Deposition solution";

        public static ParameterId IsDepositionVolumeVariable { get; } = "Is deposition volume variable";

        public static ParameterId IsIncubationTimeVariable { get; } = "Is incubation time variable";

        public static ParameterId IncubationTime => new ParameterId("Incubation time", "Incubation time (s)", "Incubation time");

        public static ParameterId Repetitions { get; } = "Repetitions";

        public static ParameterId RecoveryPosition { get; } = "Target position";

        public static ParameterId SurfaceWashPosition { get; } = "Position surface wash";

        public static ParameterId SurfaceWashSolution { get; } = "Surface wash solution";

        public static ParameterId UseSurfaceWash { get; } = "Use surface wash";

        /// <summary>
        /// Same Id as MolecularWeight and so equal to it, but created once with every name set to
        /// the Id, so its DisplayName has no "(Da)".
        /// </summary>
        public static ParameterId MolecularWeightBase { get; } = "Molecular weight";

        /// <summary>
        /// Ordinal, case-sensitive set of index-0 names; ParameterId entries enter as their Id
        /// string through the implicit conversion. It holds "Solution A", "Molecular weight A",
        /// "Concentration A", "Contact time A" and the four matching "Is … A variable" texts.
        /// </summary>
        private static readonly HashSet<string> DualPartAParameters = new HashSet<string>(System.StringComparer.Ordinal) 
        {
            SolutionNumber(0),
            MolecularWeightNumber(0),
            ConcentrationLetter(0),
            ContactTimeNumber(0),
            IsSolutionVariableNumber(0),
            IsContactTimeVariableNumber(0),
            IsConcentrationVariableNumber(0),
            IsMolecularWeightNumber(0)
        };

        /// <summary>
        /// Character arithmetic: 0 gives 'A', 1 gives 'B', and so on; the index is not
        /// range-checked.
        /// </summary>
        private static char GetChar(int alphabetIndex) {
            return (char)('A' + alphabetIndex);
        }

        /// <summary>
        /// Unlike FlowRate, the unit is part of Id and "Rate" is capitalized. Index 1 gives "Flow
        /// Rate B (µl/min)" for every name.
        /// </summary>
        public static ParameterId FlowRateNumber(int index) {
            return (ParameterId)("Flow Rate " + GetChar( index) + " (µl/min)");
        }

        /// <summary>
        /// Index 0 gives Id "Contact time A" and DisplayName "Contact time A (s)". The two-argument
        /// constructor makes the unit-free and alternative names "Contact time A (s)" too.
        /// </summary>
        public static ParameterId ContactTimeNumber(int index) {
            return new ParameterId("Contact time " + GetChar(index), "Contact time " + GetChar(index) + " (s)");
        }

        /// <summary>
        /// Every name equals Id, e.g. 2 gives "Concentration C"; ConcentrationNumber below uses
        /// digits instead.
        /// </summary>
        public static ParameterId ConcentrationLetter(int index) {
            return (ParameterId)("Concentration " + GetChar(index));
        }

        public static ParameterId MolecularWeightNumber(int index) {
            return new ParameterId("Molecular weight " + GetChar(index), "Molecular weight " + GetChar(index) + " (Da)");
        }

        public static ParameterId SolutionNumber(int index) {
            return (ParameterId)("Solution " + GetChar(index));
        }

        /// <summary>
        /// Builds Id and DisplayName from Position, e.g. 1 gives "Position B".
        /// </summary>
        public static ParameterId PositionNumber(int index) {
            return new ParameterId(Position.Id + " " + GetChar(index), Position.DisplayName + " " + GetChar(index));
        }

        /// <summary>
        /// Same pattern on PositionPredip, e.g. 0 gives "Predip position A".
        /// </summary>
        public static ParameterId PredipPositionNumber(int index) {
            return new ParameterId(PositionPredip.Id + " " + GetChar(index), PositionPredip.DisplayName + " " + GetChar(index));
        }

        /// <summary>
        /// Puts the letter before "variable", e.g. ("solution", 0) gives "Is solution A variable".
        /// The public wrappers return this as a string, not a ParameterId.
        /// </summary>
        private static string IsVariableNumber(string variable, int index) {
            return string.Format("Is {0} {1} variable", variable, GetChar(index));
        }

        public static string IsSolutionVariableNumber(int index) {
            return IsVariableNumber("solution", index);
        }
        
        public static string IsContactTimeVariableNumber(int index) {
            return IsVariableNumber("contact time", index);
        }

        public static string IsConcentrationVariableNumber(int index) {
            return IsVariableNumber("concentration", index);
        }

        /// <summary>
        /// For 0 yields "Is molecular weight A variable", the lettered form of the
        /// IsMolecularWeightVariable text.
        /// </summary>
        public static string IsMolecularWeightNumber(int index) {
            return IsVariableNumber("molecular weight", index);
        }

        public static ParameterId FlankingSolution { get; } = "Flanking solution A";

        public static ParameterId IsFlankingSolutionVariable { get; } = "Is flanking solution variable";

        public static ParameterId IsPreAnalyteContactTimeVariable { get; } = "Is pre-analyte contact time variable";

        public static ParameterId IsPostAnalyteContactTimeVariable { get; } = "Is post-analyte contact time variable";

        public static ParameterId AddReportPointAfterInjection { get; } = "Add report point after injection";

        public static ParameterId TargetLevel { get; } = "Target Level";

        public static ParameterId CustomVariable { get; } = "Custom variable";

        public static ParameterId Comment { get; } = "Comment";

        public static ParameterId CommandName { get; } = "Command name";

        public static ParameterId CommandTypeName { get; } = "Command type name";

        /// <summary>
        /// Numbered, not lettered: 3 gives "Concentration 3" for Id and DisplayName. The digits are
        /// formatted with the current culture, and Concentration's "Conc" alternative name is not
        /// carried over.
        /// </summary>
        public static ParameterId ConcentrationNumber(int number) {
            return new ParameterId(Concentration.Id + " " + number.ToString(System.Globalization.CultureInfo.CurrentCulture), Concentration.DisplayName + " " + number.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Extension on string with the same pattern, e.g. "Dilution".GetStringWithNumber(2) gives
        /// "Dilution 2". It returns a string, not a ParameterId.
        /// </summary>
        public static string GetStringWithNumber(this string value, int number) {
            return value + " " + number.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Exact ordinal match against the set above, so only index-0 names count. "Solution B" and
        /// "solution A" both return false. A ParameterId argument is compared by its Id.
        /// </summary>
        public static bool IsDualPartAParameter(string identifier) {
            return DualPartAParameters.Contains(identifier);
        }
    }
}
