namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Describes, which value is being show as boundary.
    /// </summary>
    public enum BoundaryColumnTypeDal
    {
        /// <summary>Boundary value is assigned from cut off int method - convert value from predictor data.</summary>
        CutOff,
        /// <summary>Boundary value is assigned from "Rank" boundary misc table column data.</summary>
        Ranking,
        /// <summary>Boundary value is assigned from "RankingValue" boundary misc table column data.</summary>
        RankingValue,
        /// <summary>Boundary value is assigned from Stability vs Affinity slope threshold from Binding behavior method - convert value from predictor data.</summary>
        Slope,
        /// <summary>Boundary value is assigned from SlowDissociation misc table column data.</summary>
        SlowDissociation,
        /// <summary>Boundary value is assigned from RLargerThanRmax misc table column data.</summary>
        RLargerThanRmax,
        /// <summary>Boundary value is assigned from BindingBehaviorMarker misc table column data.</summary>
        BindingBehaviorMarker,
        /// <summary>Boundary type used when Boundary Type is unknown - multiple columns are set.</summary>
        Multiple,
        /// <summary>Boundary type is not specified.</summary>
        None
    }
}
