/*
 * Compression choices; None is 0, so the default value selects no compression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.MachineLearningModels
{
	public enum CompressionAlgorithm
	{
		None,
		Gzip,
		Lzma
	}
}
