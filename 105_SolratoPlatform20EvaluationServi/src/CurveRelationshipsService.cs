/*
 * Exposes a CurveRelationshipsModel through the ICurveRelationships interface. Every call passes
 * straight through to the model. The model's RelationshipChanged event is re-raised with this
 * service as the sender. The subscription is made in the constructor, and nothing here removes it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
	public class CurveRelationshipsService : ICurveRelationships
	{
		public event EventHandler<EventArgs> RelationshipChanged;
		
		private readonly CurveRelationshipsModel _curveRelationshipsModel;

		/// <summary>
		/// Wraps a new, empty model, so the created service shares no relationships with other
		/// instances.
		/// </summary>
		public static CurveRelationshipsService CreateCurveRelationshipsService()
		{
			return new CurveRelationshipsService(new CurveRelationshipsModel());
		}
		
		public CurveRelationshipsService(CurveRelationshipsModel curveRelationshipsModel)
		{
			_curveRelationshipsModel = curveRelationshipsModel;

			// Because the event is hooked on the model itself, changes made through any other
			// holder of the same model also raise this service's event.
			_curveRelationshipsModel.RelationshipChanged += OnRelationshipChanged;
		}

		public void AddRelationship(CurveRelationshipModel curveRelationship)
		{
			_curveRelationshipsModel.AddRelationship(curveRelationship);
		}

		public CurveRelationshipModel AddRelationship(IKey curveKey)
		{
			// Returns the relationship the model creates for the key, so the caller can fill in or
			// later remove it.
			return _curveRelationshipsModel.AddRelationship(curveKey);
		}

		public void RemoveRelationship(CurveRelationshipModel curveRelationship)
		{
			_curveRelationshipsModel.RemoveRelationship(curveRelationship);
		}

		public CurveRelationshipModel GetCurveParents(IKey curveKey)
		{
			return _curveRelationshipsModel.GetCurveParents(curveKey);
		}

		public IEnumerable<IKey> GetCurveChildrenKeys(List<IKey> curveKeys)
		{
			return _curveRelationshipsModel.GetCurveChildrenKeys(curveKeys);
		}

		public IEnumerable<IKey> GetCurveParentKeys(List<IKey> curveKeys)
		{
			return _curveRelationshipsModel.GetCurveParentKeys(curveKeys);
		}

		public void Clear()
		{
			_curveRelationshipsModel.Clear();
		}

		private void OnRelationshipChanged(object sender, EventArgs e)
		{
			// The event arguments are forwarded unchanged; only the sender is replaced by this
			// service.
			RelationshipChanged?.Invoke(this, e);
		}
	}
}
