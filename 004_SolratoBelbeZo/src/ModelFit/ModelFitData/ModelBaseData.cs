using System.Collections.Generic;

namespace Solrato.BelbeZo.ModelFit.ModelFitData
{
    /// <summary>
    /// Data contract of a fit model: its definition, parameters, curves and the state of the last fit.
    /// </summary>
    public abstract class ModelBaseData
    {
        public double Chi2 { get; set; }
        public List<FitCurveData> Curves { get; set; }
        public string Expression { get; set; }
        public FitMode FitMode { get; set; }
        public bool FittingSuccessful { get; set; }
        public MathModelType MathModelType { get; set; }
        public string MaxRelativeChangeParameter { get; set; }
        public double MaxRelativeChangeParameterValue { get; set; }
        public double MaxRelativeChangeValue { get; set; }
        public int NoIterations { get; set; }
        public List<ModelParameterData> Parameters { get; set; }
        public string Variable { get; set; }
    }

    public class ExpressionModelData : ModelBaseData
    {
    }

    public class OdeModelData : ModelBaseData
    {
    }

    public class RiodeModelData : ModelBaseData
    {
    }

    /// <summary>
    /// Fit holds the native flag, the fit mode with the positive bit.
    /// </summary>
    public class ModelParameterData
    {
        public string Name { get; set; }
        public short Fit { get; set; }
    }
}
