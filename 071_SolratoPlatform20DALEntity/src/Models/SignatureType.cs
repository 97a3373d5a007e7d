/*
 * Byte-backed signature purposes, with 0 meaning no type.
 */
namespace Solrato.Platform20.DAL.Entity.Models
{
    public enum SignatureType : byte {
		None = 0,
		
		Review = 1,
		
		Approve = 2
    }
}
