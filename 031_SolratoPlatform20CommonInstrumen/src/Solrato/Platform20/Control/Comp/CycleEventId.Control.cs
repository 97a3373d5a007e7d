namespace Solrato.Platform20.Control.Comp
{
    using System.CodeDom.Compiler;

    /// <remarks />
    [GeneratedCode("WindowsCE-Shared", "1.0")]
    public enum CycleEventId
    {
        /// <remarks/>
        EV_TIMESTAMP = 10,

        /// <remarks/>
        EV_DM_MULTI = 11,

        /// <remarks/>
        EV_DM_SINGLE = 12,

        /// <remarks/>
        EV_TEMPERATURE = 13,

        /// <remarks/>
        EV_SETTEMP = 14,

        /// <remarks/>
        EV_TEMP_OFF = 15,

        /// <remarks/>
        EV_TEMP_STABLE = 16,

        /// <remarks/>
        EV_TEMP_UNSTABLE = 17,

        /// <remarks/>
        EV_DATACOLLECTION = 18,

        /// <remarks/>
        EV_DATAREDUCTION = 19,

        /// <remarks/>
        EV_DATAQUALITY = 20,

        /// <remarks/>
        EV_NotUsed = 21,

        /// <remarks/>
        EV_EXITCODE = 22,

        /// <remarks/>
        EV_ERROR = 23,

        /// <remarks/>
        EV_ABORTED = 24,

        /// <remarks/>
        EV_TERMINATED = 25,

        /// <remarks/>
        EV_CONNECTIONLOST = 26,

        /// <remarks/>
        EV_FLOWPATH = 27,

        /// <remarks/>
        EV_FLOW = 28,

        /// <remarks/>
        EV_START = 29,

        /// <remarks/>
        EV_READY = 30,

        /// <remarks/>
        EV_FLOWFILL_START = 31,

        /// <remarks/>
        EV_FLOWFILL_READY = 32,

        /// <remarks/>
        EV_INJECT_START = 33,

        /// <remarks/>
        EV_INJECT_READY = 34,

        /// <remarks/>
        EV_INJECT_STOP = 35,

        /// <remarks/>
        EV_FRACTION_READY = 36,

        /// <remarks/>
        EV_DISSOC_READY = 37,

        /// <remarks/>
        EV_TRANSFER_START = 38,

        /// <remarks/>
        EV_TRANSFER_READY = 39,

        /// <remarks/>
        EV_MIX_START = 40,

        /// <remarks/>
        EV_MIX_READY = 41,

        /// <remarks/>
        EV_DILUTE_START = 42,

        /// <remarks/>
        EV_DILUTE_READY = 43,

        /// <remarks/>
        EV_LOADLOOP_START = 44,

        /// <remarks/>
        EV_LOADLOOP_READY = 45,

        /// <remarks/>
        EV_ACC_VOLUME = 46,

        /// <remarks/>
        EV_COMPRESSOR_START = 47,

        /// <remarks/>
        EV_COMPRESSOR_READY = 48,

        /// <remarks/>
        EV_WASHN_START = 49,

        /// <remarks/>
        EV_WASHN_READY = 50,

        /// <remarks/>
        EV_WASHR_START = 51,

        /// <remarks/>
        EV_WASHR_READY = 52,

        /// <remarks/>
        EV_INFO = 53,

        /// <remarks/>
        EV_WASHI_START = 54,

        /// <remarks/>
        EV_WASHI_READY = 55,

        /// <remarks/>
        EV_RECOVER_START = 56,

        /// <remarks/>
        EV_RECOVER_READY = 57,

        /// <remarks/>
        EV_WASH_START = 58,

        /// <remarks/>
        EV_WASH_READY = 59,

        /// <remarks/>
        EV_RACK1 = 60,

        /// <remarks/>
        EV_RACK2 = 61,

        /// <remarks/>
        EV_EXTINJ_START = 62,

        /// <remarks/>
        EV_EXTINJ_STOP = 63,

        /// <remarks/>
        EV_EXTINJ_READY = 64,

        /// <remarks/>
        EV_IM_EXTERNAL = 65,

        /// <remarks/>
        EV_PRESSURE = 66,

        /// <remarks/>
        EV_DETECTION = 67,

        /// <remarks/>
        EV_RACKR = 68,

        /// <remarks/>
        EV_BIFODIL_START = 69,

        /// <remarks/>
        EV_BIFODIL_READY = 70,

        /// <remarks/>
        EV_QDILMIX_START = 71,

        /// <remarks/>
        EV_QDILMIX_READY = 72,

        /// <remarks/>
        EV_NotUsed2 = 73,

        /// <remarks/>
        EV_DETECTIONSPOT = 74,

        /// <remarks/>
        Ev_NotUsed3 = 75,

        /// <remarks/>
        EV_NotUsed4 = 76,

        /// <remarks/>
        EV_PREDIP = 77,

        /// <remarks/>
        EV_BB_WASH_START = 78,

        /// <remarks/>
        EV_BB_WASH_READY = 79,

        /// <remarks/>
        EV_WASHPOS_START = 80,

        /// <remarks/>
        EV_WASHPOS_READY = 81,

        /// <remarks/>
        EV_DEBUG = 82,

        /// <remarks/>
        EV_POSTDIP = 83,

        /// <remarks/>
        EV_INJID = 84,

        /// <remarks/>
        EV_RACKTEMP = 85,

        /// <remarks/>
        EV_STATUSMSG = 86,

        /// <remarks/>
        EV_DEGASSER_ON = 87,

        /// <remarks/>
        EV_DEGASSER_OFF = 88,

        /// <remarks/>
        EV_DEGASSER_ERROR = 89,

        /// <remarks/>
        EV_VACUUM_UNIT_ON = 90,

        /// <remarks/>
        EV_VACUUM_UNIT_OFF = 91,

        /// <remarks/>
        EV_VACUUM_UNIT_ERROR = 92,

        /// <remarks/>
        EV_USE_BUFFER = 93,

        /// <remarks/>
        EV_RACKTEMP_ACTUAL = 94,

        /// <remarks/>
        EV_IFTHEN = 95,

        /// <remarks/>
        EV_AIMFOR_PRECONC_TOOLOW = 96,

        /// <remarks/>
        EV_AIMFOR_PRECONC_TOOHIGH = 97,

        /// <remarks/>
        EV_AIMFOR_PRECONC_VALID = 98,

        /// <remarks/>
        EV_AIMFOR_REACHED = 99,

        /// <remarks/>
        EV_AIMFOR_OUTOFLIGAND = 100,

        /// <remarks/>
        EV_AIMFOR_MAXNOPULSES = 101,

        /// <remarks/>
        EV_AIMFOR_RESPONSEDECREASE = 102,

        /// <remarks/>
        EV_AIMFOR_VOLUMETOOLOW = 103,

        /// <remarks/>
        EV_WARNING = 104,

        /// <remarks/>
        EV_INCUBATION_START = 105,

        /// <remarks/>
        EV_INCUBATION_READY = 106,

        /// <remarks/>
        EV_SEQ_INJ_START = 107,

        /// <remarks/>
        EV_SEQ_INJ_READY = 108,

        /// <remarks/>
        EV_POS_MOVEMENT = 109,

        /// <remarks/>
        EV_VACUUMUNIT_ON = 110,

        /// <remarks/>
        EV_VACUUMUNIT_OFF = 111,

        /// <remarks/>
        EV_VACUUMUNIT_ERROR = 112,

        /// <remarks/>
        EV_TEMP_SOL_START = 113,

        /// <remarks/>
        EV_TRAY_POSITION = 114,

        /// <remarks/>
        EV_INJ_DISCONTINUE = 115,

        /// <remarks/>
        EV_HOTELDOOR_OPEN = 116,

        /// <remarks/>
        EV_HOTELDOOR_CLOSE = 117,

        /// <remarks/>
        EV_HOTELDOOR_WASOPEN = 118,

        /// <remarks/>
        EV_TRAYSWAP_PAUSE = 119,

        /// <remarks/>
        EV_WASHPOS_BUFFER_START = 120,

        /// <remarks/>
        EV_WASHPOS_BUFFER_READY = 121,

        /// <remarks/>
        EV_INJECT_PAUSE = 122,

        /// <remarks/>
        EV_INJECT_RESUME = 123,

        /// <remarks/>
        EV_COMMAND_NAME = 124,

        /// <remarks/>
        EV_INJ_AUTODISCONTINUE = 125,

        /// <remarks/>
        EV_TRAY_UNLOADED = 126,

        /// <remarks/>
        EV_DISSOC_STOP = 127,

        /// <remarks/>
        EV_CYCLE_STARTED = 128,

        /// <remarks/>
        EV_AMBIENT_TEMP = 129,

        /// <remarks/>
        EV_INTERACTIVE_RUN_AUTO_STOP = 130,

        /// <remarks/>
        EV_IAE_TRANSFER_START = 131,

        /// <remarks/>
        EV_IAE_TRANSFER_READY = 132,

        /// <remarks/>
        EV_IAE_WASHPOS_START = 133,

        /// <remarks/>
        EV_IAE_WASHPOS_READY = 134,

        /// <remarks/>
        EV_IAE_INCUBATION_START = 135,

        /// <remarks/>
        EV_IAE_INCUBATION_READY = 136,

        /// <remarks/>
        EV_IAE_DEPOSITION_START = 137,

        /// <remarks/>
        EV_IAE_DEPOSITION_READY = 138
    }
}
