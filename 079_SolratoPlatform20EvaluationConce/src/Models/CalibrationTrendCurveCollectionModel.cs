/*
 * Keeps trend curve models and the entity list they persist to in step: Add appends the model and
 * its entity, and Clear empties both. The entity list is held by reference, so these changes show
 * in the caller's list. FindCurve matches SamplePoint with == and returns null when no curve
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class CalibrationTrendCurveCollectionModel
    {
        private readonly List<CalibrationTrendCurveEntity> _entity;
        private readonly List<CalibrationTrendCurveModel> _curves;

        public CalibrationTrendCurveCollectionModel(List<CalibrationTrendCurveEntity> entity, IEnumerable<CalibrationTrendCurveModel> curves)
        {
            _entity = entity;
            _curves = curves.ToList();
        }

        public void Add(CalibrationTrendCurveModel curve)
        {
            _curves.Add(curve);
            curve.AddTo(_entity);
        }

        public void Clear()
        {
            _entity.Clear();
            _curves.Clear();
        }

        public CalibrationTrendCurveModel FindCurve(PointModel pointModel)
        {
            return _curves.FirstOrDefault(c => c.SamplePoint == pointModel);
        }
    }
}
