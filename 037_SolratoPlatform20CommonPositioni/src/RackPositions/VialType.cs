using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions.Parsing;

namespace Solrato.Platform20.Common.Positioning.RackPositions {

    public enum VialShape {
        /// <summary>
        /// Circular viall shape
        /// </summary>
        Circular,
        /// <summary>
        /// Rectangular vial shape
        /// </summary>
        Rectangular
    }

    /// <summary>
    /// Base for vial footprints; sizes are in hundredths of a millimetre and volumes in
    /// microliters.
    /// </summary>
    public abstract class VialType {

        internal VialType(string name, VialShape shape) {
            Name = name;
            Shape = shape;
        }

        /// <summary>
        /// Copy constructor for Clone; copies volumes and mix settings as well as name and shape.
        /// </summary>
        internal VialType(VialType sourceVialType)
            : this(sourceVialType.Name, sourceVialType.Shape) {
            MinVolume = sourceVialType.MinVolume;
            MaxVolume = sourceVialType.MaxVolume;
            IsMixSupported = sourceVialType.IsMixSupported;
            MixMaxVolume = sourceVialType.MixMaxVolume;
        }

        internal bool IsValid() {
            // A MaxVolume of 0 means volumes were never defined; DefineMinMaxVolume can't set it
            // to 0 unless min is negative.
            return MaxVolume != 0;
        }

        internal bool IsMixDefinitionValid() {
            // Mix volume must be positive when mix is supported and exactly 0 when it is not.
            if (IsMixSupported) {
                return MixMaxVolume > 0;
            } else {
                return MixMaxVolume == 0;
            }
        }

        internal void DefineMinMaxVolume(int minVolume, int maxVolume) {
            // Equal values are rejected too, so the range always has a positive width.
            if (minVolume >= maxVolume) {
                throw new ArgumentException("minVolume >= maxVolume");
            }
            MinVolume = minVolume;
            MaxVolume = maxVolume;
        }

        /// <summary>
        /// Gets centimilimeter rectangle centered around the given position
        /// </summary>
        /// <returns>Rectangle with the size of the vial center around the given position</returns>
        public abstract Rectangle GetCentiMillimeterRectangle(int centerX, int centerY);

        /// <summary>
        /// Checks if a point is within this vial or not.
        /// </summary>
        /// <param name="vialCenterX">X in centimilimeters to check for</param>
        /// <param name="pointX"></param>
        /// <param name="vialCenterY">Y in centimilimeters to check for</param>
        /// <param name="pointY"></param>
        public abstract bool IsPointWithinVial(int vialCenterX, int vialCenterY, int pointX, int pointY);

        public Rectangle GetCentiMillimeterRectangle(Point center) => GetCentiMillimeterRectangle(center.X, center.Y);

        public bool IsPointWithinVial(Point vialCenter, Point point) => IsPointWithinVial(vialCenter.X, vialCenter.Y, point.X, point.Y);

        public abstract VialType Clone();

        internal string Name { get; private set; }

        /// <summary>
        /// Gets MinVolume for this vial type in microliters
        /// </summary>
        public int MinVolume { get; private set; }

        /// <summary>
        /// Gets MaxVolume for this vial type in microliters
        /// </summary>
        public int MaxVolume { get; private set; }

        public bool IsMixSupported { get; internal set; }

        /// <summary>
        /// Gets MixMaxVolume for this vial type in microliters
        /// </summary>
        public int MixMaxVolume { get; internal set; }

        /// <summary>
        /// Gets shape for this vial type
        /// </summary>
        public VialShape Shape { get; private set; }

    }


    public class CircularVial : VialType {
        public CircularVial(string name, int diameter)
            : base(name, VialShape.Circular) {
            Diameter = diameter;
        }

        internal CircularVial(CircularVial sourceVialType)
            : base(sourceVialType) {
            Diameter = sourceVialType.Diameter;
        }

        /// <summary>
        /// Gets diameter in centimilimeters
        /// </summary>
        public int Diameter { get; private set; }

        public override Rectangle GetCentiMillimeterRectangle(int centerX, int centerY) {
            // The circle is bounded by a square of side Diameter; for example diameter 1200 at
            // (5000,5000) gives x,y 4400 and size 1200. With an odd diameter, integer division
            // loses one unit.
            int circumscribedDiameter = Diameter;
            return new Rectangle(centerX - circumscribedDiameter / 2, centerY - circumscribedDiameter / 2,
                circumscribedDiameter, circumscribedDiameter);
        }

        public override bool IsPointWithinVial(int vialCenterX, int vialCenterY, int pointX, int pointY) {
            //
            //Standard formula for point within an ellipse:
            //x*x/(a*a)+y*y/(b*b)<=1
            //
            var radiusX = Diameter / 2.0; //Width/2
            var radiusY = Diameter / 2.0; //Height/2
            double xDistance = pointX - vialCenterX;
            double yDistance = pointY - vialCenterY;
            // With equal radii this is a circle test; points on the rim count as inside.
            var calculation = (xDistance * xDistance) / (radiusX * radiusX) +
                           (yDistance * yDistance) / (radiusY * radiusY);
            return calculation <= 1;
        }

        public override VialType Clone() {
            return new CircularVial(this);
        }
    }

    public class RectangularVial : VialType {
        internal RectangularVial(string name, int width, int height)
            : base(name, VialShape.Rectangular) {
            Width = width;
            Height = height;
        }

        internal RectangularVial(RectangularVial sourceVialType)
            : base(sourceVialType) {
            Width = sourceVialType.Width;
            Height = sourceVialType.Height;
        }

        /// <summary>
        /// Gets width in centimilimeters
        /// </summary>
        public int Width { get; private set; }
        /// <summary>
        /// Gets height in centimilimeters
        /// </summary>
        public int Height { get; private set; }

        public override Rectangle GetCentiMillimeterRectangle(int centerX, int centerY) {
            return new Rectangle(centerX - Width / 2, centerY - Height / 2, Width, Height);
        }

        public override bool IsPointWithinVial(int vialCenterX, int vialCenterY, int pointX, int pointY) {
            // Rectangle.Contains excludes the right and bottom edges, so points on those edges
            // fall outside.
            return GetCentiMillimeterRectangle(vialCenterX, vialCenterY).Contains(pointX, pointY);
        }

        public override VialType Clone() {
            return new RectangularVial(this);
        }
    }

    internal class VialTypeMapper {
        /// <summary>
        /// Keys ignore case, so "c1200" and "C1200" return the same instance.
        /// </summary>
        private Dictionary<string, VialType> _map = new Dictionary<string, VialType>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Types first met after DontValidateNewVialsAddedAfterThis; ValidateAfterLoad skips them.
        /// </summary>
        private readonly HashSet<VialType> _notValidated = new HashSet<VialType>();
        private bool _validateNewTypes = true;

        public int Count {
            get { return _map.Count; }
        }

        /// <summary>
        /// The format is a shape letter followed by numbers: "C&lt;diameter&gt;" or
        /// "R&lt;width&gt;,&lt;height&gt;", for example "R800,1200".
        /// </summary>
        public VialType GetVialType(string definition) {
            if (string.IsNullOrWhiteSpace(definition)) {
                throw new ArgumentException("Null vial type definition");
            }
            definition = definition.Trim();
            if (definition.Length < 2) {
                throw new ArgumentException("Incomplete vial type definition");
            }
            VialType vialType;
            //
            // Check if already defined
            //
            if (_map.TryGetValue(definition, out vialType)) {
                return vialType;
            }
            //
            // Parse vial type
            //
            char shape = char.ToUpperInvariant(definition[0]);
            string parameters = definition.Substring(1);

            //
            // Circular vial
            //
            if (shape == 'C') {
                int diameter;
                if (!int.TryParse(parameters, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out diameter)) {
                    throw new ArgumentException("Invalid vial diameter");
                }
                vialType = new CircularVial(definition, diameter);
            //
            // Rectangular vial
            //
            } else if (shape == 'R') {
                string[] split = parameters.Split(",".ToCharArray());
                if (split.Length != 2) {
                    throw new ArgumentException("Invalid rectangular vial definition");
                }
                int width;
                if (!int.TryParse(split[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out width)) {
                    throw new ArgumentException("Invalid vial width");
                }
                int height;
                if (!int.TryParse(split[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out height)) {
                    throw new ArgumentException("Invalid vial height");
                }
                vialType = new RectangularVial(definition, width, height);
            //
            // Unknown shape
            //
            } else {
                throw new ArgumentException("Invalid vial type: " + definition);
            }

            // The trimmed definition is the cache key and also becomes the vial type's Name.
            _map[definition] = vialType;
            if (!_validateNewTypes) {
                _notValidated.Add(vialType);
            }

            return vialType;
        }

        public VialType GetVialTypeDuringClone(VialType sourceVialType) {
            VialType vialType;
            // The key combines name and volumes, for example "C1200:10,500". It never matches a
            // plain definition key, so clones are cached separately from parsed types.
            var key = string.Format(CultureInfo.InvariantCulture, "{0}:{1},{2}",
                sourceVialType.Name, sourceVialType.MinVolume, sourceVialType.MaxVolume);

            if (_map.TryGetValue(key, out vialType)) {
                return vialType;
            }

            vialType = sourceVialType.Clone();
            _map[key] = vialType;
            return vialType;
        }

        internal void ValidateAfterLoad() {
            // Every type parsed without volumes being defined causes a load failure that names
            // that type.
            foreach (var vialType in _map.Values) {
                if (!vialType.IsValid()) {
                    throw new FileFormatException(string.Format(CultureInfo.InvariantCulture,
                        "Missing [Wells]{0} definition", vialType.Name));
                }
            }
        }

        internal void DontValidateNewVialsAddedAfterThis() {
            _validateNewTypes = false;
        }

        /// <summary>
        /// Checks the types the rack uses for positioning: each needs a [Wells] volume definition,
        /// and mix types both mix sections.
        /// </summary>
        internal void ValidateAfterLoad(IExceptionFactory exceptionFactory) {
            foreach (var vialType in _map.Values.Where(type => !_notValidated.Contains(type))) {
                if (!vialType.IsValid()) {
                    throw exceptionFactory.CreateException(string.Format(CultureInfo.InvariantCulture,
                        "Missing [Wells]{0} definition", vialType.Name));
                }
            }
            if (IsAnyInvalidMixDefinitions()) {
                throw exceptionFactory.CreateException("Both [MixOffsets] and [MixMaxVolumes] must be specified for all mix vials/wells");
            }
        }

        /// <summary>
        /// Checks if any of the VialTypes in this VialRack has mix support or not.
        /// </summary>
        /// <returns>True IFF any of the VialTypes supports mix.</returns>
        internal bool IsMixSupportedInAnyVialType() {
            return _map.Values.Any(vialType => vialType.IsMixSupported);
        }

        /// <summary>
        /// Checks if any of the VialTypes in this VialRack has an invalid mix definition
        /// </summary>
        /// <returns>True IFF any of the VialTypes has an invalid mix definition.</returns>
        internal bool IsAnyInvalidMixDefinitions() {
            return _map.Values.Any(vialType => !vialType.IsMixDefinitionValid());
        }
    }
}
