/*
 * A kinetics or affinity curve: identity key, settable alignment and blank subtraction, removed
 * ranges and an inject-range flag, restart times, solution, control type, injection info, affinity
 * points and molar concentrations. Aligned injection start, stop and dissociation times are asked
 * per sub-injection. The time of the first point and the maximum response after injection stop are
 * asked per injection, for the positive or negative direction. Other members rebuild values,
 * update against a blank curve set and add the curve to an entity collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface IKinCurveModel : ICurveModelAsProperty
    {
        IKey CurveKey { get; }

        KinCurveAlignment KinCurveAlignment { get; set; }

        KinCurveSubtraction KinCurveSubtraction { get; set; }

        RangeListModel RemovedRanges { get; }

        bool RemoveRangeAroundInject { get; set; }

        ReadOnlyCollection<double> RestartTimes { get; }

        string Solution { get; }

        ControlDataModelType ControlType { get; }

        InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }

        IReadOnlyCollection<AffinityPoint> AffinityPoints { get; }

        IReadOnlyList<double> ConcentrationsInMolar { get; }

        void CreateXyValuesAndAffinityPoints();

        double GetValueFromExpression(string expression);

        /// <summary>
        /// The three aligned times take a sub-injection index, while the two after-stop queries
        /// take an injection index and a direction flag.
        /// </summary>
        float AlignedInjectionStartTime(int subInjectionIndex);

        float AlignedInjectionStopTime(int subInjectionIndex);

        float AlignedDissociationEndTime(int subInjectionIndex);

        float TimeOfFirstPointAfterInjectionStop(int injectionIndex, bool positive);

        double MaximumResponseAfterInjectionStop(int injectionIndex, bool positive);

        XyValues CreateXyValuesNoBlankSubtraction();

        void UpdateCurveRelationships();

        void Update(SubtractionKinCurveSet blankCurveSet);

        void AddTo(ICollection<KinCurveEntity> collection);

        /// <summary>
        /// Every class already inherits public Equals and GetHashCode from object, and these
        /// satisfy the interface, so listing them here does not force an override.
        /// </summary>
        bool Equals(object obj);

        int GetHashCode();
    }
}
