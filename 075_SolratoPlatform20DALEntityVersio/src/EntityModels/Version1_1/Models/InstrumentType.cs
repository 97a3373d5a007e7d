/*
 * Byte-backed instrument kinds numbered 0 to 3 in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
	public enum InstrumentType : byte
	{
		Solrato8K,
		SolratoT100,
		SolratoT200,
		SolratoS200
	}
}
