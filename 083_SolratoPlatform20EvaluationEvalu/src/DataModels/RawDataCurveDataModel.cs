using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    ///   A curve contained in a cycle of a run
    /// </summary>
    public class RawDataCurveDataModel : IConcentrationTypeModel
    {
        // Private fields
        private readonly float[] _xValues;
        /// <summary>
        /// The x and y arrays are parallel and always the same length, which the constructor
        /// enforces. Index i of one always pairs with index i of the other.
        /// </summary>
        private readonly double[] _yValues;

        /// <param name="timeCorrections"> The collection of time corrections </param>
        /// <param name="curveKey"> The curve key </param>
        /// <param name="axis"> The axis of the curve </param>
        /// <param name="injections"> The injections the curve consists of </param>
        /// <param name="cycle"> The cycle containing the curve </param>
        /// <param name="xValues"> The x values of the curve </param>
        /// <param name="yValues"> The y values of the curve </param>
        /// <param name="immobilizationData"> The immobilization data </param>
        /// <param name="flowChannel"> The flow channel </param>
        /// <param name="flowCell"> The flow cell </param>
        /// <param name="sensorgramType"> The sensorgram type </param>
        /// <exception cref="ArgumentNullException">
        ///   If xValues is null. If yValues is null. If cycle is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///   If xValues length != yValues length
        /// </exception>
        public RawDataCurveDataModel(ICollection<TimeCorrectionDataModel> timeCorrections,
                                     IKey curveKey,
                                     Axis axis,
                                     IEnumerable<OriginalInjectDataDataModel> injections,
                                     CycleDataModel cycle,
                                     float[] xValues,
                                     double[] yValues,
                                     ImmobilizationDataModel immobilizationData,
                                     short flowChannel,
                                     FlowCellType flowCell,
                                     SensorgramType sensorgramType)
        {
            // Cycle is checked first because RunMetadataModel, ChipId and ConcentrationUnit all
            // read through it with no null check of their own.
            if (cycle == null)
            {
                throw new ArgumentNullException(nameof(cycle));
            }

            if (xValues == null)
            {
                throw new ArgumentNullException(nameof(xValues));
            }

            if (yValues == null)
            {
                throw new ArgumentNullException(nameof(yValues));
            }

            // A mismatch throws InvalidOperationException, not ArgumentException. Callers catching
            // argument errors will not see this case.
            if (xValues.Length != yValues.Length)
            {
                // ReSharper disable once LocalizableElement
                throw new InvalidOperationException("X-values length != Y-values length.");
            }

            // The caller's arrays are kept by reference, not copied. Changes the caller makes
            // afterwards show up in the copies that XyValues hands out.
            _xValues = xValues;
            _yValues = yValues;
            ImmobilizationDataModel = immobilizationData;
            FlowChannel = flowChannel;
            FlowCell = flowCell;
            SensorgramType = sensorgramType;

            // Only cycle, xValues and yValues are checked. curveKey, timeCorrections and
            // injections may be stored as null.
            Cycle = cycle;
            CurveKey = curveKey;
            TimeCorrections = timeCorrections;
            Axis = axis;
            Injections = injections;
        }

        /// <summary>
        ///   Gets the axis of the curve.
        /// </summary>
        public Axis Axis { get; private set; }

        /// <summary>
        ///   Gets the injections the curve consists of.
        /// </summary>
        public IEnumerable<OriginalInjectDataDataModel> Injections { get; private set; }

        /// <summary>
        ///   Gets the containing cycle.
        /// </summary>
        public CycleDataModel Cycle { get; private set; }

        /// <inheritdoc />
        public ImmobilizationDataModel ImmobilizationDataModel { get; private set; }

        /// <inheritdoc />
        public short FlowChannel { get; private set; }

        /// <inheritdoc />
        public FlowCellType FlowCell { get; private set; }

        /// <inheritdoc />
        public SensorgramType SensorgramType { get; private set; }

        /// <inheritdoc />
        public RunMetadataModel RunMetadataModel => Cycle.RunMetadataModel;

        /// <inheritdoc />
        public PublishedVersionModel PublishedVersionModel => Cycle.PublishedVersionModel;

        /// <inheritdoc />
        public Guid ChipId => Cycle.ChipId;

        /// <summary>
        ///   Gets the collection of time corrections.
        /// </summary>
        public ICollection<TimeCorrectionDataModel> TimeCorrections { get; private set; }

        /// <summary>
        ///   Gets the curve key.
        /// </summary>
        public IKey CurveKey { get; private set; }

        /// <inheritdoc />
        public ConcentrationUnitDataModelType ConcentrationUnit => Cycle.ConcentrationUnit;

        /// <summary>
        ///   Gets the XY-values of the curve.
        /// </summary>
        /// <remarks>
        ///   A copy of the X and Y value arrays will be sent to the XyValues constructor. This
        ///   prevents users from modifying the arrays in the XyValue instance.
        /// </remarks>
        public XyValues XyValues
        {
            get
            {
                // A new pair of arrays is made on every get. Each access costs a full copy, so
                // read it once for repeated use.
                var xyCopy = new float[_xValues.Length];
                var yCopy = new double[_yValues.Length];
                Array.Copy(_xValues, xyCopy, _xValues.Length);
                Array.Copy(_yValues, yCopy, _yValues.Length);
                return new XyValues(xyCopy, yCopy);
            }
        }
    }
}
