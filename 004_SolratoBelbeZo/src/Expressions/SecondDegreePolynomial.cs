/*
 * Defines y = a·x² + b·x + c as a text expression in x for the Expression base, which stores a, b
 * and c. Instances are built with fitting start settings, with fixed coefficients, from XML or
 * from SecondDegreePolynomialData. They are written back by ToXml under TYPE
 * SecondDegreePolynomial or by ToData.
 */
using System.Xml.Linq;
using Solrato.BelbeZo.Expressions.ExpressionsData;

namespace Solrato.BelbeZo.Expressions
{
    /// <summary>
    /// An external expression with the second degree polynomial equation:
    /// y = a x^2 + b x + c is implemented.
    /// </summary>
    public class SecondDegreePolynomial : Expression
    {
        private const string SecondDegreeExpression = "a*x^2+b*x+c";
        private const string SecondDegreeVariable = "x";
        private const string A = "a";
        private const string B = "b";
        private const string C = "c";
        private const string XmlNodeExpressionType = "SecondDegreePolynomial";

        public SecondDegreePolynomial() : base(SecondDegreeExpression, SecondDegreeVariable)
        {
            // All three coefficients are fitted; a and c get the start text 0 and b a ratio text,
            // so the starting curve has no x² term and no constant.
            this.AddParameter(A, ParameterFitType.Fit, false, "0");
            this.AddParameter(B, ParameterFitType.Fit, false, "(YAtXMax-YAtXMin)/(XMax-XMin)");
            this.AddParameter(C, ParameterFitType.Fit, false, "0");
        }
        public SecondDegreePolynomial(double a, double b, double c) : base(SecondDegreeExpression, SecondDegreeVariable)
        {
            this.AddParameter(A, a);
            this.AddParameter(B, b);
            this.AddParameter(C, c);
        }

        /// <summary>
        /// Reads the base state from the Expression child of the element.
        /// </summary>
        public SecondDegreePolynomial(XElement element) : base(element.Element("Expression")) { }

        public SecondDegreePolynomial(SecondDegreePolynomialData secondDegreePolynomialData) : base(secondDegreePolynomialData) { }

        public XElement ToXml()
        {
            return new XElement(XmlNodeExpression, new XAttribute("TYPE", XmlNodeExpressionType), base.ToXml());
        }

        public SecondDegreePolynomialData ToData()
        {
            var secondDegreePolynomialData = new SecondDegreePolynomialData();
            this.CopyExpressionDataTo(secondDegreePolynomialData);
            return secondDegreePolynomialData;
        }
    }
}
