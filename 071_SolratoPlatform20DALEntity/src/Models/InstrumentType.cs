// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Possible instrument types.
    /// </summary>
    public enum InstrumentType : byte
    {
        /// <summary>
        /// Specifies an 8K instrument. 
        /// </summary>
        Solrato8K=0,

        /// <summary>
        /// Specifies a T100 instrument.
        /// </summary>
        SolratoT100,

        /// <summary>
        /// Specifies a T200 instrument.
        /// </summary>
        SolratoT200,

        /// <summary>
        /// Specifies a 900 instrument. Also known as 4000.
        /// </summary>
        SolratoS200,

        /// <summary>
        /// Specifies an 8K Plus instrument.
        /// </summary>
        Solrato8KPlus,
        
        /// <summary>
        /// Specifies a Prototype instrument.
        /// </summary>
        Prototype,

        /// <summary>
        /// Specifies that this instrument type is not recognised by the ND (but was returned nonetheless)
        /// </summary>
        NotSupported,

        /// <summary>
        /// Specifies an evaluation-only T-series type (no instrument connected).
        /// </summary>
        SolratoEvaluation,

        /// <summary>
        /// Specifies an S200 whose type is known but which is not ready for use.
        /// </summary>
        SolratoS200NotReady,

        /// <summary>
        /// Specifies a simulated S200.
        /// </summary>
        SolratoS200Simulated,

        /// <summary>
        /// Specifies a three-hundred series instrument that is not ready for use.
        /// </summary>
        SolratoTripleThreeHundredNotReady,

        /// <summary>
        /// Specifies a simulated S-family instrument.
        /// </summary>
        SolratoSFamilySimulated,

        /// <summary>
        /// Specifies a simulated T-family instrument.
        /// </summary>
        SolratoTFamilySimulated,

        /// <summary>
        /// Specifies the 1K, 1K Plus and 1S Plus instruments.
        /// </summary>
        Solrato1K,
        Solrato1KPlus,
        Solrato1SPlus
    }
}
