/*
 * Holds spot query results grouped by channel number. The collection is filled through
 * AddChipInformation and read through ChipInformation. Lists are stored and returned by reference,
 * so changing a returned list changes the stored data.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Instrument.Properties;

namespace Solrato.Platform20.Common.Instrument.Models
{
    public class ChipSpotInformation
    {
        #region Fields

        /// <summary>
        /// The key is the channel number. The value is that channel's results in flow-cell order.
        /// </summary>
        private readonly Dictionary<int, List<ChipInfoQueryResult>> _chipInformation;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ChipSpotInformation()
        {
            _chipInformation = new Dictionary<int, List<ChipInfoQueryResult>>();
        }

        /// <summary>
        /// Retrieve the chip information enumeration
        /// </summary>
        public List<ChipInfoQueryResult> ChipInformation(int channel)
        {
            // Only negative channels are rejected here. Channel 0 passes and goes on to the
            // lookup.
            if (channel < 0)
            {
                throw new ArgumentOutOfRangeException("channel", Resources.ChipSpotInformation_must_be_lager_than_0);
            }
            if (!_chipInformation.ContainsKey(channel))
            {
                throw new KeyNotFoundException("channel");
            }
            return _chipInformation[channel];
        }

        /// <summary>
        /// Add chip information for a given channel to the dictionary
        /// </summary>
        public void AddChipInformation(int channel, List<ChipInfoQueryResult> chipInformation)
        {
            if (channel < 0)
            {
                throw new ArgumentOutOfRangeException("channel", Resources.ChipSpotInformation_must_be_lager_than_0);
            }

            // Dictionary.Add throws ArgumentException if the channel already exists, so each
            // channel can be set only once. A null list is accepted.
            _chipInformation.Add(channel, chipInformation);
        }
    }
}
