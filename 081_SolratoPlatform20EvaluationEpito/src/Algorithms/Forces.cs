namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// Force between two nodes of the network graph layout, along their difference.
    /// </summary>
    public delegate double PairwiseForce(ref Node a, ref Node b, ref Pairwise p);

    /// <summary>
    /// Force on one node from the graph as a whole.
    /// </summary>
    public delegate Vector2 GlobalForce(ref Node n, ref FullGraph graph);
}
