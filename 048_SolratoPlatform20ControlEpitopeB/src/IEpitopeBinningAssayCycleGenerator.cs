/*
 * Contract for the two generators that EpitopeAssayCycleGenerator.Generate chooses between.
 * TryGenerate reports whether it added cycles for the step.
 */
using System.Collections.Generic;
using  Solrato.Platform20.Common.MethodBuilderModel.Models;
using  Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.EpitopeBinning {
	public interface IEpitopeBinningAssayCycleGenerator {
		bool TryGenerate(Method method, AssayStep assayStep, IAssayStepModel model, IEnumerable<string> immobilizedLigands, EpitopeBinningParameters parameters);
	}
}
