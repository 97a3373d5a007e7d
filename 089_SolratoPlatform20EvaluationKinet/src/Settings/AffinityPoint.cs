/*
 * Holds one affinity point: a curve, its molar concentration, the response, and optional slope and
 * Lrsd values, set once in the constructor and only read afterwards. Equality and the hash code
 * cover all five fields, so points built from the same inputs compare equal and hash alike.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class AffinityPoint
    {
        readonly KinCurveModel _curve;
        readonly double _molarConcentration;
        readonly float _response;
        readonly float? _slope;
        readonly float? _lrsd;

        public KinCurveModel Curve
        {
            get
            {
                return _curve;
            }
        }

        public double MolarConcentration
        {
            get
            {
                return _molarConcentration;
            }
        }

        public float Response
        {
            get
            {
                return _response;
            }
        }

        public float? Slope
        {
            get
            {
                return _slope;
            }
        }

        public float? Lrsd
        {
            get
            {
                return _lrsd;
            }
        }

        public AffinityPoint(KinCurveModel curve, double molarConcentration, float response, float? slope, float? lrsd)
        {
            _curve = curve;
            _molarConcentration = molarConcentration;
            _response = response;
            _slope = slope;
            _lrsd = lrsd;
        }

        /// <summary>
        /// Slope and Lrsd default to 0f here, not null, so a point built this way is not equal to
        /// one built with null for those values.
        /// </summary>
        public AffinityPoint(KinCurveModel curve, double molarConcentration, float response) : this(curve, molarConcentration, response, 0f, 0f)
        {
        }

        protected bool Equals(AffinityPoint other)
        {
            return
                Equals(_curve, other._curve) &&
                _molarConcentration.Equals(other._molarConcentration) &&
                _response.Equals(other._response) &&
                _slope.Equals(other._slope) &&
                _lrsd.Equals(other._lrsd);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required, so an instance of a derived type never equals a
            // base AffinityPoint with the same fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((AffinityPoint)obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next field's hash, and unchecked lets
            // the multiplication wrap on overflow instead of throwing; a null curve contributes 0.
            unchecked
            {
                int hashCode = (_curve != null ? _curve.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ _molarConcentration.GetHashCode();
                hashCode = (hashCode * 397) ^ _response.GetHashCode();
                hashCode = (hashCode * 397) ^ _slope.GetHashCode();
                hashCode = (hashCode * 397) ^ _lrsd.GetHashCode();
                return hashCode;
            }
        }
    }
}
