/*
 * Resolves ligand facts for a given injection of a curve. It asks InjectionsModel for the last
 * capture injection before that injection. If one exists, the ligand name, weight and levels come
 * from that capture injection and its report points. If none exists, the ligand counts as
 * immobilized and the values come from the immobilization data. Each public per-injection lookup
 * first runs SetCurrentInjection, which caches the injection and its capture result so repeated
 * queries for the same injection skip the search. The Immobilization properties ignore injections
 * and read the immobilization data directly.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class LigandModel
    {
        private DataModels.ImmobilizationDataModel ImmobilizationDataModel { get; set; }
        private InjectionsModel Injections { get; set; }
        private ReportPoints ReportPoints { get; set; }

        public LigandModel(DataModels.ImmobilizationDataModel immobilizationDataModel, InjectionsModel injectionsModel, ReportPoints reportPoints)
        {
            ImmobilizationDataModel = immobilizationDataModel;
            Injections = injectionsModel;
            ReportPoints = reportPoints;
        }
        /// <summary>
        /// Shares the immobilization data and injections but takes new report points; the cache is
        /// not copied, so the first lookup on the copy runs the capture search again.
        /// </summary>
        public LigandModel(LigandModel ligandModel, ReportPoints reportPoints)
            : this(ligandModel.ImmobilizationDataModel, ligandModel.Injections, reportPoints)
        {
        }

        /// <summary>
        /// Key of the cached lookup; null until the first call with a non-null injection.
        /// </summary>
        private CurveInjection.InjectionTypeAndIndexModel CurrentInjectionTypeAndIndex { get; set; }
        /// <summary>
        /// Result of GetLastPrecedingCaptureInjection for CurrentInjectionTypeAndIndex; null means
        /// no capture precedes it, which the Get methods read as an immobilized ligand.
        /// </summary>
        private CurveInjection.InjectionTypeAndIndexModel LastPrecedingCaptureInjectionTypeAndIndex { get; set; }

        private void SetCurrentInjection(CurveInjection.InjectionTypeAndIndexModel currentInjectionTypeAndIndex)
        {
            // object.Equals handles nulls and uses the type's own equality, so a repeat call with
            // an equal injection reuses the cached capture result; a null argument while nothing
            // is cached leaves both properties null.
            if (!Equals(CurrentInjectionTypeAndIndex, currentInjectionTypeAndIndex))
            {
                // Stores its own instance built from type and index rather than keeping the
                // caller's object.
                CurrentInjectionTypeAndIndex = new CurveInjection.InjectionTypeAndIndexModel(currentInjectionTypeAndIndex.InjectionType, currentInjectionTypeAndIndex.Index);
                LastPrecedingCaptureInjectionTypeAndIndex = Injections.GetLastPrecedingCaptureInjection(currentInjectionTypeAndIndex);
            }
        }

        public string LigandName(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            SetCurrentInjection(injectionTypeAndIndex);
            return GetLigandName(LastPrecedingCaptureInjectionTypeAndIndex);
        }

        public double? CaptureOrImmobilizedLigandLevel(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            SetCurrentInjection(injectionTypeAndIndex);
            return GetCaptureOrImmobilizedLigandLevel(LastPrecedingCaptureInjectionTypeAndIndex);
        }

        public double? ImmobilizationLevel => ImmobilizationDataModel.ImmobilizationLevel;

        public int? ImmobilizationMolecularWeight => ImmobilizationDataModel.LigandWeight;

        public string ImmobilizationLigandName => ImmobilizationDataModel.LigandName;

        public double? AbsoluteCaptureBaselineLevel(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            SetCurrentInjection(injectionTypeAndIndex);
            return CalculateAbsoluteCaptureBaselineLevel(LastPrecedingCaptureInjectionTypeAndIndex);
        }

        /// <summary>
        /// Returns null when the ligand was immobilized, i.e. no capture injection precedes the
        /// given one.
        /// </summary>
        public CurveInjection.InjectionTypeAndIndexModel GetPrecedingCaptureInjectionTypeAndIndex(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            SetCurrentInjection(injectionTypeAndIndex);
            return LastPrecedingCaptureInjectionTypeAndIndex;
        }

        public float? LigandMolecularWeight(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            SetCurrentInjection(injectionTypeAndIndex);
            return GetLigandMolecularWeight(LastPrecedingCaptureInjectionTypeAndIndex);
        }

        private string GetLigandName(CurveInjection.InjectionTypeAndIndexModel lastPrecedingCaptureInjectionTypeAndIndex)
        {
            if (lastPrecedingCaptureInjectionTypeAndIndex == null)
            {
                // Ligand was immobilized.
                return ImmobilizationDataModel.LigandName;
            }

            var captureInjectionModel = Injections.GetInjectionModel(lastPrecedingCaptureInjectionTypeAndIndex);
            return captureInjectionModel.SolutionFromTypePattern();
        }

        private float? GetLigandMolecularWeight(CurveInjection.InjectionTypeAndIndexModel lastPrecedingCaptureInjectionTypeAndIndex)
        {
            if (lastPrecedingCaptureInjectionTypeAndIndex == null)
            {
                // Ligand was immobilized.
                return ImmobilizationDataModel.LigandWeight;
            }

            var captureInjectionModel = Injections.GetInjectionModel(lastPrecedingCaptureInjectionTypeAndIndex);
            // If GetInjectionModel returns null, the weight is null instead of throwing.
            return captureInjectionModel?.MolecularWeightFromTypePattern();
        }

        private double? GetCaptureOrImmobilizedLigandLevel(CurveInjection.InjectionTypeAndIndexModel lastPrecedingCaptureInjectionTypeAndIndex)
        {
            if (lastPrecedingCaptureInjectionTypeAndIndex == null)
            {
                // Ligand was immobilized.
                return ImmobilizationDataModel.ImmobilizationLevel;
            }

            // Relative response of the capture injection's "Capture level" report point, or null
            // if it has none.
            return ReportPoints.CaptureLevel(lastPrecedingCaptureInjectionTypeAndIndex);
        }

        /// <summary>
        /// Public and uncached: takes the capture injection directly rather than the injection
        /// being evaluated, and does not touch CurrentInjectionTypeAndIndex.
        /// </summary>
        public double? CalculateAbsoluteCaptureBaselineLevel(CurveInjection.InjectionTypeAndIndexModel lastPrecedingCaptureInjectionTypeAndIndex)
        {
            // An immobilized ligand has no capture baseline, so this returns null rather than the
            // immobilization level.
            if (lastPrecedingCaptureInjectionTypeAndIndex == null)
            {
                // Ligand was immobilized.
                return null;
            }

            return ReportPoints.AbsoluteCaptureBaselineLevel(lastPrecedingCaptureInjectionTypeAndIndex);
        }
    }
}
