/*
 * Exposes one curve to quality control: its arrays over the full or a given float x range, the
 * sub-injection count, the first stop time, ka, kd and the RI value for each index.
 */
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces
{
    internal interface IQualityControlCurve
    {
        ArrayResults CreateArrays();

        ArrayResults CreateArrays(float xStart, float xEnd);

        float FirstSubInjectionStopTime { get; }

        int SubInjectionCount { get; }

        double KaValue { get; }

        double KdValue { get; }

        double GetRIValue(int subInjectionIndex);
    }
}
