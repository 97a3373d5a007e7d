/*
 * Edits for one injection of one curve: CurveKey and an injection type, index and sub-index locate
 * it, and the list holds its value edits.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class InjectionEditEntity
	{
		public string CurveKey {  get; set; }
		
		public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity {  get; set; }
		
		public List<InjectionDataEditEntity> InjectionDataEditEntities {  get; set; }
	}
}
