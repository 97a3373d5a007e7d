/*
 * Holds one model parameter's name and its fit flags as a short. The positive option adds bit
 * value 16, so ParameterFit value 1 with positive gives 17. The checked cast throws on enum values
 * outside the short range.
 */
using Solrato.BelbeZo.ModelFit.ModelFitData;

namespace Solrato.BelbeZo.ModelFit {
    public class ModelParameter {
        private string _Name;
        private short _Fit;

        internal ModelParameter(string name, ParameterFit fit, bool positive) {
            _Name = name;
            _Fit = checked((short)fit);
            if (positive) {
                _Fit = (short)(_Fit | 16);
            }
        }

        internal ModelParameter(string name, short fit) {
            _Name = name;
            _Fit = fit;
        }

        public string Name {
            get { return _Name; }
        }

        public short Fit {
            get { return _Fit; }
        }

        public ModelParameterData ToData() {
            return new ModelParameterData() { Name = Name, Fit = Fit };
        }
    }
}
