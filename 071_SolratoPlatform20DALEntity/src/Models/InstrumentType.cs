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
        NotSupported
    }
}
