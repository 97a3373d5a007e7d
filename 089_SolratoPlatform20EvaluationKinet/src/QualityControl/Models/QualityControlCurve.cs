/*
 * Gathers what quality control needs from one sample curve and its fit. That is the first aligned
 * sub-injection stop time, the count of sub-injections kept for analysis, the fitted ka and kd,
 * one RI value per sub-injection, and the curve's XY data. Everything is read once in the
 * constructor, and the object only hands it out afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    internal class QualityControlCurve : IQualityControlCurve
    {
        private readonly XyValues _xyValues;
        private readonly IReadOnlyList<double> _riValues;

        public float FirstSubInjectionStopTime { get; }
        public int SubInjectionCount { get; }
        public double KaValue { get; }
        public double KdValue { get; }

        public QualityControlCurve(KinCurveModel curve, FitResultsModel results)
        {
            FirstSubInjectionStopTime = curve.AlignedInjectionStopTime(0);
            SubInjectionCount = curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis);

            var curveKey = curve.CurveKey.ToString();
            KaValue = results.GetParameterValue(curveKey, "ka");
            KdValue = results.GetParameterValue(curveKey, "kd");
            // RI parameters are numbered from one, so with three sub-injections this reads RI#1,
            // RI#2 and RI#3; invariant culture keeps the digits free of locale formatting. A count
            // of zero gives an empty list.
            _riValues = Enumerable.Range(1, SubInjectionCount)
                .Select(i => i.ToString(CultureInfo.InvariantCulture))
                .Select(n => results.GetParameterValue(curveKey, $"RI#{n}"))
                .ToList();

            _xyValues = curve.XyValues;
        }

        public ArrayResults CreateArrays()
        {
            // When the XY data yields null arrays, callers get two empty arrays instead.
            return _xyValues.CreateArrays() ?? CreateEmptyArrayResults();
        }

        public ArrayResults CreateArrays(float xStart, float xEnd)
        {
            return _xyValues.CreateArrays(xStart, xEnd) ?? CreateEmptyArrayResults();
        }

        /// <summary>
        /// The index is zero-based, so index 0 returns RI#1.
        /// </summary>
        public double GetRIValue(int subInjectionIndex)
        {
            return _riValues[subInjectionIndex];
        }

        private static ArrayResults CreateEmptyArrayResults()
        {
            return new ArrayResults(new double[0], new double[0]);
        }
    }
}
