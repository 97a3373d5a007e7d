namespace Solrato.BelbeZo
{
	/// <summary>
	/// Element type of the curve arrays handed to the native routines as uiDataType.
	/// </summary>
	public enum DataType
	{
		BDT_SINGLE = 1,
		BDT_DBL = 2
	}
}
