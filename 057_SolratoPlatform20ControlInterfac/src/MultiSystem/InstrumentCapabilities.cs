using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains a collection of all the capabilities an instrument supports
    /// </summary>
    public sealed class InstrumentCapabilities
    {
        /// <summary>
        /// Constructor of instrument capabilities
        /// </summary>
        /// <param name="hotelCapabilities">hotel capabilities</param>
        /// <param name="flowSystemCapabilities">flow system capabilities</param>
        /// <param name="dataCollectionRates">supported data collection rates</param>
        /// <param name="needles">Capabilities of the needles</param>
        /// <param name="bottles">Supported bottles</param>
        /// <param name="isInjectAndEluteCommandSupported">Indicates whether the injectAndElute command is supported</param>
        public InstrumentCapabilities(InstrumentHotelCapabilities hotelCapabilities,
                                                  InstrumentFlowSystemCapabilities flowSystemCapabilities,
                                                  IEnumerable<int> dataCollectionRates,
                                                  MultiNeedle needles,
                                                  IEnumerable<Bottle> bottles,
                                                  bool isInjectAndEluteCommandSupported)
        {
            // Hotel capabilities and needles are required. Flow system capabilities are not
            // checked and may be null.
            HotelCapabilities = hotelCapabilities ?? throw new ArgumentNullException(nameof(hotelCapabilities));
            FlowSystemCapabilities = flowSystemCapabilities;
            Needles = needles ?? throw new ArgumentNullException(nameof(needles));
            IsInjectAndEluteCommandSupported = isInjectAndEluteCommandSupported;

            // The bottles are copied into a list once, so later changes to the caller's sequence
            // do not show through. A null sequence gives null here and is rejected on the next
            // line.
            List<Bottle> bottleList = bottles?.ToList();
            if (bottleList == null) throw new ArgumentNullException(nameof(bottles));
            Bottles = bottleList;

            // The rates are copied the same way as the bottles. An empty list is accepted; only
            // null is rejected.
            List<int> rateList = dataCollectionRates?.ToList();
            if (rateList == null) throw new ArgumentNullException(nameof(dataCollectionRates));
            DataCollectionRates = rateList;
        }

        /// <summary>
        /// Empty instrument capabilities
        /// </summary>
        public static InstrumentCapabilities EmptyCapabilities { get; } = new InstrumentCapabilities(
            new InstrumentHotelCapabilities(Enumerable.Empty<InstrumentHotelTrayCapabilities>(), 2),
            new InstrumentFlowSystemCapabilities(8, 2, Enumerable.Empty<InstrumentFlowPath>(), Enumerable.Empty<ImmobilizationFlowPath>()),
            new[] { 1, 10 },
            new MultiNeedle(8),
            new[] { new Bottle("Buffer", 100000), new Bottle("Water", 100000), new Bottle("Reagent", 100000) },
            false);

        /// <summary>
        /// The capabilities related to instrument hotel
        /// </summary>
        public InstrumentHotelCapabilities HotelCapabilities { get; }

        /// <summary>
        /// The capabilities related to instrument flow system
        /// </summary>
        public InstrumentFlowSystemCapabilities FlowSystemCapabilities { get; }

        /// <summary>
        /// The capabilities related to instrument needles
        /// </summary>
        public MultiNeedle Needles { get; }
        
        /// <summary>
        /// Signals whether the instrument supports the injectAndElute command
        /// </summary>
        public bool IsInjectAndEluteCommandSupported { get; }
        
        /// <summary>
        /// The bottles supported by the instrument
        /// </summary>
        public IEnumerable<Bottle> Bottles { get; }

        /// <summary>
        /// The dataCollectionRates supported by the instrument
        /// </summary>
        public IEnumerable<int> DataCollectionRates { get; }
    }
}
