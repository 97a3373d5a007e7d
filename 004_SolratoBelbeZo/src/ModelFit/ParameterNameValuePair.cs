/*
 * Immutable pair of a parameter name and a number, used to report one covariance value per
 * parameter name for each curve.
 */
namespace Solrato.BelbeZo.ModelFit {
    public class ParameterNameValuePair {
        private string _Name;
        private double _Value;

        public string Name {
            get {
                return _Name;
            }
        }

        public double Value {
            get {
                return _Value;
            }
        }

        public ParameterNameValuePair(string name, double value) {
            _Name = name;
            _Value = value;
        }
    }
}
