namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Constructor of FlowPath (the rest of the struct is in FlowPath.cs).
    /// </summary>
    public readonly partial struct FlowPath
    {
        /// <summary>
        /// Keeps a copy of the array, so later changes to the caller's array do not change the path.
        /// </summary>
        public FlowPath(int[] flowCellsInOrder)
        {
            FlowCellsInOrder = (int[])flowCellsInOrder.Clone();
        }
    }
}
