/*
 * Maps a flow cell number, optionally paired with a reference flow cell, to a
 * OneChannelInstrumentFlowCell value. With a reference, only pairs where the flow cell is above
 * the reference and at most 6 are accepted, fifteen in all. Any other pair throws
 * ArgumentOutOfRangeException naming the argument that is out of range. Without a reference, the
 * value is computed arithmetically.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class OneChannelInstrumentFlowCellConverter
    {
        /// <summary>
        /// referenceFlowCell units are 1-based
        /// flowCell units are 1-based
        /// </summary>
        public static OneChannelInstrumentFlowCell GetOneChannelInstrumentFlowCell(int flowCell, int? referenceFlowCell)
        {
            if (referenceFlowCell.HasValue)
            {
                // The outer switch picks the reference, and each inner case lists the flow cells
                // that can be read against it; for example, flowCell 4 with reference 2 gives
                // Fc4Minus2.
                switch (referenceFlowCell.Value)
                {
                    // Reference 1 accepts flow cells 2 to 6; flow cell 1 against itself throws.
                    case 1:
                        switch (flowCell)
                        {
                            case 2:
                                return OneChannelInstrumentFlowCell.Fc2Minus1;
                            case 3:
                                return OneChannelInstrumentFlowCell.Fc3Minus1;
                            case 4:
                                return OneChannelInstrumentFlowCell.Fc4Minus1;
                            case 5:
                                return OneChannelInstrumentFlowCell.Fc5Minus1;
                            case 6:
                                return OneChannelInstrumentFlowCell.Fc6Minus1;
                            default:
                                throw new System.ArgumentOutOfRangeException("flowCell");
                        }
                    // Reference 2 accepts flow cells 3 to 6, and anything else throws.
                    case 2:
                        switch (flowCell)
                        {
                            case 3:
                                return OneChannelInstrumentFlowCell.Fc3Minus2;
                            case 4:
                                return OneChannelInstrumentFlowCell.Fc4Minus2;
                            case 5:
                                return OneChannelInstrumentFlowCell.Fc5Minus2;
                            case 6:
                                return OneChannelInstrumentFlowCell.Fc6Minus2;
                            default:
                                throw new System.ArgumentOutOfRangeException("flowCell");
                        }
                    // Reference 3 accepts flow cells 4 to 6.
                    case 3:
                        switch (flowCell)
                        {
                            case 4:
                                return OneChannelInstrumentFlowCell.Fc4Minus3;
                            case 5:
                                return OneChannelInstrumentFlowCell.Fc5Minus3;
                            case 6:
                                return OneChannelInstrumentFlowCell.Fc6Minus3;
                            default:
                                throw new System.ArgumentOutOfRangeException("flowCell");
                        }
                    // Reference 4 accepts flow cells 5 and 6.
                    case 4:
                        switch (flowCell)
                        {
                            case 5:
                                return OneChannelInstrumentFlowCell.Fc5Minus4;
                            case 6:
                                return OneChannelInstrumentFlowCell.Fc6Minus4;
                            default:
                                throw new System.ArgumentOutOfRangeException("flowCell");
                        }
                    // Reference 5 has one partner, flow cell 6.
                    case 5:
                        if (flowCell == 6)
                        {
                            return OneChannelInstrumentFlowCell.Fc6Minus5;
                        }
                        throw new System.ArgumentOutOfRangeException("flowCell");
                    // References outside 1 to 5 throw; 6 has no higher flow cell to pair with.
                    default:
                        throw new System.ArgumentOutOfRangeException("referenceFlowCell");
                }
            }
            else
            {
                // The enum value is flowCell minus 1, so flow cell 1 gives 0 and flow cell 3 gives
                // 2. An enum cast does not check range, so values outside the defined members pass
                // through unchanged.
                return (OneChannelInstrumentFlowCell)(flowCell - 1);
            }
        }
    }
}
