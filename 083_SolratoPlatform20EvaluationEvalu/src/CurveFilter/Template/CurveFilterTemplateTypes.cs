/*
 * Connects curve filter section templates to the section models of an evaluation. FirstOrDefault
 * and DisplayName switch on the template's section type, and FilterTypesMapped lists the three
 * types that both switches handle. For a control type section, both lookup and naming also use the
 * template's injection type and index. Any other section type throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
  internal static class CurveFilterTemplateTypes
  {
    internal static CurveFilterSectionModel FirstOrDefault(IEnumerable<CurveFilterSectionModel> filterSections, CurveFilterSectionTemplateModel templateFilterSection)
    {
      switch (templateFilterSection.CurveFilterSectionType)
      {
        case CurveFilterSectionType.AnalysisStepPurposeFilterSection:
          return filterSections.OfType<AnalysisStepPurposeFilterSectionModel>().FirstOrDefault();
        case CurveFilterSectionType.CurveTypeFilterSection:
          return filterSections.OfType<CurveTypeFilterSectionModel>().FirstOrDefault();       
        case CurveFilterSectionType.ControlTypeFilterSection:
          // There can be one control type section per injection, so the section is matched by
          // injection type and index, not only by its model type.
          return filterSections.OfType<ControlTypeFilterSectionModel>()
            .FirstOrDefault(s => Equals(s.InjectionTypeAndIndex, templateFilterSection.InjectionTypeAndIndex));
      }

      throw new ArgumentException("Section type not supported.", nameof(templateFilterSection));
    }

    /// <summary>
    /// Compares a section model's injection type and index with a template's fields, since the two
    /// are different types.
    /// </summary>
    private static bool Equals(InjectionTypeAndIndexModel evaluationModel, InjectionTypeAndIndexTemplateModel templateModel)
    {
      return evaluationModel.InjectionType == templateModel.InjectionType && evaluationModel.Index == templateModel.Index;
    }

    internal static string DisplayName(CurveFilterSectionTemplateModel templateFilterSection)
    {
      switch (templateFilterSection.CurveFilterSectionType)
      {
        case CurveFilterSectionType.AnalysisStepPurposeFilterSection:
          return "Analysis step purpose";
        case CurveFilterSectionType.CurveTypeFilterSection:
          return "Sensorgram type";            
        case CurveFilterSectionType.ControlTypeFilterSection:
          // Converts the template's injection type and index into an evaluation model, so the name
          // matches the one InjectionCurveFilterSectionModel builds.
          return InjectionCurveFilterSectionModel.CreateDisplayName(new InjectionTypeAndIndexModel(templateFilterSection.InjectionTypeAndIndex.InjectionType, templateFilterSection.InjectionTypeAndIndex.Index), "Control type");
      }

      throw new ArgumentException("Section type not supported.", nameof(templateFilterSection));
    }    

    /// <summary>
    /// Must list the same section types that FirstOrDefault and DisplayName handle. A type added
    /// here without a switch case makes those methods throw.
    /// </summary>
    internal static readonly HashSet<CurveFilterSectionType> FilterTypesMapped = new HashSet<CurveFilterSectionType>
    {
      CurveFilterSectionType.AnalysisStepPurposeFilterSection,
      CurveFilterSectionType.CurveTypeFilterSection,      
      CurveFilterSectionType.ControlTypeFilterSection,    
    };
  }
}
