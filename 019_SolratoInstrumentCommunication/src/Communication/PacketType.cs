/*
 * Gives each packet kind its one-byte wire code. CPT_ and SPT_ prefixes split the two directions,
 * and connection setup uses 0x01–0x03.
 */
namespace Solrato.InstrumentCommunication.Communication
{
    #region Packets Enums

    public enum PacketType : byte
    {
        Null = 0x00,
        CPT_CONNECT = 0x01,
        SPT_CONNECT_ACCEPT = 0x02,
        SPT_CONNECT_REJECT = 0x03,
        CPT_ACK = 0x10,
        CPT_POLL = 0x11,
        CPT_STARTCOMMAND = 0x12,
        CPT_KILL = 0x13,
        CPT_DOWNLOADOPEN = 0x20,
        CPT_DOWNLOADTEXT = 0x21,
        CPT_DOWNLOADBINARY = 0x22,
        CPT_DOWNLOADCLOSE = 0x23,
        CPT_UPLOADOPENTEXT = 0x25,
        CPT_UPLOADOPENBINARY = 0x26,
        CPT_UPLOADCLOSE = 0x27,
        CPT_ENDOFTRANSFER = 0x2f,
        SPT_ACK = 0x40,
        SPT_STDOUT = 0x42,
        SPT_EXITCODE = 0x43,
        /// <summary>
        /// The ten binary output codes run from 0x44 to 0x4d, so a code minus 0x44 gives an index
        /// from 0 to 9.
        /// </summary>
        SPT_BINARYOUT0 = 0x44,
        SPT_BINARYOUT1 = 0x45,
        SPT_BINARYOUT2 = 0x46,
        SPT_BINARYOUT3 = 0x47,
        SPT_BINARYOUT4 = 0x48,
        SPT_BINARYOUT5 = 0x49,
        SPT_BINARYOUT6 = 0x4a,
        SPT_BINARYOUT7 = 0x4b,
        SPT_BINARYOUT8 = 0x4c,
        SPT_BINARYOUT9 = 0x4d,
        /// <summary>
        /// These sit 0x60 above the matching client codes: 0x25→0x85, 0x26→0x86, 0x2f→0x8f.
        /// </summary>
        SPT_UPLOADTEXT = 0x85,
        SPT_UPLOADBINARY = 0x86,
        SPT_ENDOFTRANSFER = 0x8f,
    }

    #endregion
}
