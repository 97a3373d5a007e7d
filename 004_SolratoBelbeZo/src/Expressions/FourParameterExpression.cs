/*
 * Defines the four-parameter logistic curve Rhi − (Rhi − Rlo)/(1 + (x/A1)^A2) in x as a text
 * expression handed to the Expression base, which holds its parameters. Instances come from
 * fitting start settings, from fixed values, from XML or from FourParameterExpressionData, and go
 * back out through ToXml or ToData. At x = A1 the power term is 1, so y is the midpoint (Rhi +
 * Rlo)/2.
 */
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;

namespace Solrato.BelbeZo.Expressions
{
    public class FourParameterExpression : Expression
    {
        private const string FourParameterExpressionConstant = "Rhi - (Rhi - Rlo)/(1+((x/A1)^A2))";
        private const string FourParameterVariableConstant = "x";
        private const string Rhi = "Rhi";
        private const string Rlo = "Rlo";
        private const string A1 = "A1";
        private const string A2 = "A2";
        private const string XmlNodeExpressionType = "FourParameter";
        public FourParameterExpression() : base(FourParameterExpressionConstant, FourParameterVariableConstant)
        {
            // Each parameter is marked Fit and given a start text; the boolean flag is set only
            // for A1.
            this.AddParameter(Rhi, ParameterFitType.Fit, false, "YAtXMax");
            this.AddParameter(Rlo, ParameterFitType.Fit, false, "YAtXMin");
            this.AddParameter(A1, ParameterFitType.Fit, true, "XMedian");
            this.AddParameter(A2, ParameterFitType.Fit, false, "1");
        }

        public FourParameterExpression(double rhi, double rlo, double a1, double a2) : base(FourParameterExpressionConstant, FourParameterVariableConstant)
        {
            this.AddParameter(Rhi, rhi);
            this.AddParameter(Rlo, rlo);
            this.AddParameter(A1, a1);
            this.AddParameter(A2, a2);
        }

        /// <summary>
        /// ToXml nests the base XML inside an element with TYPE FourParameter; this constructor
        /// reads the base back from the Expression child.
        /// </summary>
        public FourParameterExpression(XContainer element) : base(element.Element("Expression")) { }

        public FourParameterExpression(FourParameterExpressionData fourParameterExpressionData) : base(fourParameterExpressionData) { }

        public XElement ToXml()
        {
            return new XElement(XmlNodeExpression, new XAttribute("TYPE", XmlNodeExpressionType), base.ToXml());
        }

        public FourParameterExpressionData ToData()
        {
            var fourParameterExpressionData = new FourParameterExpressionData();
            this.CopyExpressionDataTo(fourParameterExpressionData);
            return fourParameterExpressionData;
        }
    }
}
