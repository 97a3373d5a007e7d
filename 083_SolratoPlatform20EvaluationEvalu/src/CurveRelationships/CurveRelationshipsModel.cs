/*
 * Keeps one relationship model per curve key, each listing the keys of that curve's parents, and
 * answers parent and child key queries over them. Add, remove and clear lock the dictionary,
 * subscribe or unsubscribe the model's own RelationshipChanged, and raise this object's
 * RelationshipChanged. Changes inside a held model are forwarded through the same event, with this
 * object as sender.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
  public class CurveRelationshipsModel: ICurveRelationships
  {
    public event EventHandler<EventArgs> RelationshipChanged;

    private readonly Dictionary<IKey, CurveRelationshipModel> _curveRelationships;

    public CurveRelationshipsModel()
    {
      _curveRelationships = new Dictionary<IKey, CurveRelationshipModel>();
    }

    public void AddRelationship(CurveRelationshipModel curveRelationship)
    {
      if (curveRelationship == null)
      {
        throw new ArgumentNullException("curveRelationship");
      }
      var key = curveRelationship.CurveKey;
      lock (_curveRelationships)
      {
        // A second model with an already held key is ignored: it is not stored, not subscribed and
        // raises no event. The event is raised while the lock is still held.
        if (!_curveRelationships.ContainsKey(key))
        {
          _curveRelationships.Add(key, curveRelationship);
          curveRelationship.RelationshipChanged += RaiseRelationshipChanged;
          RaiseRelationshipChanged(this, EventArgs.Empty);
        }
      }
    }

    public CurveRelationshipModel AddRelationship(IKey curveKey)
    { 
      // When the key exists, the held model is returned and the add below does nothing; otherwise
      // a new model is created, stored and announced.
      var existingCurveRelationship = GetCurveParents(curveKey);
      var curveRelationship = existingCurveRelationship ?? new CurveRelationshipModel(curveKey);
      AddRelationship(curveRelationship);
      return curveRelationship;
    }

    public void RemoveRelationship(CurveRelationshipModel curveRelationship)
    {
      if (curveRelationship == null)
      {
        throw new ArgumentNullException("curveRelationship");
      }

      var key = curveRelationship.CurveKey;
      // Like the add path this runs under the lock, and a key that is not held is ignored with
      // no event.
      lock (_curveRelationships)
      {
        if (_curveRelationships.ContainsKey(key))
        {
          _curveRelationships.Remove(key);
          curveRelationship.RelationshipChanged -= RaiseRelationshipChanged;
          RaiseRelationshipChanged(this, EventArgs.Empty);
        }
      }
    }

    public CurveRelationshipModel GetCurveParents(IKey curveKey)
    {
      CurveRelationshipModel curveRelationship;
      if(!_curveRelationships.TryGetValue( curveKey,out curveRelationship))
      {
        return null;
      }
      return curveRelationship;
    }

    public IEnumerable<IKey> GetCurveParentKeys(List<IKey> curveKeys)
    {
      // The query runs only when enumerated, and parents are not deduplicated. Example: with
      // children A whose parents are [P] and B whose parents are [P, Q], the keys [A, B] yield P,
      // P, Q.
      return _curveRelationships.Where(r => curveKeys.Contains(r.Key))
                                .SelectMany(r => r.Value.ParentCurveKeys);
    }

    public IEnumerable<IKey> GetCurveChildrenKeys(List<IKey> curveKeys)
    {
      // With the same data, the keys [Q] yield only B, since B is the only curve whose parent list
      // contains Q.
      return _curveRelationships.Where(r=>curveKeys.Intersect(r.Value.ParentCurveKeys).Any())
                                .Select(r=>r.Key);
    }

    public void Clear()
    {
      lock (_curveRelationships)
      {
        foreach (var curveRelationship in _curveRelationships.Values)
        {
          curveRelationship.RelationshipChanged -= RaiseRelationshipChanged;
        }
        _curveRelationships.Clear();
      }
      // Raised after the lock is released, even when nothing was held.
      RaiseRelationshipChanged(this, EventArgs.Empty);
    }

    private void RaiseRelationshipChanged(object sender, EventArgs eventArgs) => RelationshipChanged?.Invoke(this, eventArgs);
  }
}
