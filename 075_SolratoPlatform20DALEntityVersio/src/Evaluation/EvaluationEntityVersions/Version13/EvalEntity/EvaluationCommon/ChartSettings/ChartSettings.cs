/*
 * Declares chart colouring choices and legend placements, both numbered implicitly from 0.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings
{
  #region Public enumerations

  /// <summary>
  /// Eleven choices, from ColorByAnalysisStepPurposeChoice 0 to ColorByBindingBehaviorMarkers 10.
  /// </summary>
  public enum ColorByChoiceType
  {
    ColorByAnalysisStepPurposeChoice, ColorByChannelChoice, ColorByCurveChoice, ColorByCurveTypeChoice,
    ColorByControlTypeChoice, ColorByCycleChoice, ColorByLigandChoice, ColorBySampleChoice, ColorByConcentration, 
    ColorByMolecularWeight, ColorByBindingBehaviorMarkers
  }

  /// <summary>
  /// Hidden is 4, after the four sides.
  /// </summary>
  public enum LegendPlacementLocationEnumDal
  {
    Left, Right, Top, Bottom, Hidden
  }
  #endregion

}
