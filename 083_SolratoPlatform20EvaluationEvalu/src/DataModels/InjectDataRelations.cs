/*
 * Links each stored InjectData entity, through a chain of models, to the injection model built
 * from it. Four lists are kept aligned by position. An InjectData is added together with its data
 * model. A sub-index model is then placed at that data model's position, and an injection model at
 * the sub-index model's position. Every lookup finds positions by reference identity, so callers
 * must pass the same instances they added earlier. After Replace, later Add calls need the edited
 * instance, not the original.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class InjectDataRelations : IInjectDataRelations
    {
        /// <summary>
        /// Grows only through the first Add, in step with _injectDataDataModelList, so the same
        /// index refers to the same injection in both lists.
        /// </summary>
        private readonly IList<InjectData> _injectDataList;
        private readonly IList<InjectDataDataModel> _injectDataDataModelList;
        /// <summary>
        /// May be shorter than the first two lists, or padded with nulls, until every sub-index
        /// model has been added.
        /// </summary>
        private readonly IList<InjectionTypeAndIndexAndSubIndexModel> _subIndexModelList;
        private readonly IList<IInjectionModel> _injectionModelList;

        public InjectDataRelations()
        {
            _injectDataList = new List<InjectData>();
            _injectDataDataModelList = new List<InjectDataDataModel>();
            _injectionModelList = new List<IInjectionModel>();
            _subIndexModelList = new List<InjectionTypeAndIndexAndSubIndexModel>();
        }

        public void Add(InjectData injectData, InjectDataDataModel injectDataDataModel)
        {
            _injectDataList.Add(injectData);
            _injectDataDataModelList.Add(injectDataDataModel);
        }

        /// <summary>
        /// The sub-index model goes to the position of the data model with the same reference. That
        /// links it to the InjectData added alongside that data model.
        /// </summary>
        public void Add(InjectDataDataModel injectDataDataModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel)
        {
            var index = ReferenceEqualsIndexOf(_injectDataDataModelList, injectDataDataModel);
            Assign(_subIndexModelList, index, subIndexModel);
        }

        /// <summary>
        /// Needs the sub-index model registered through the previous overload first, because its
        /// position decides where the injection model lands.
        /// </summary>
        public void Add(InjectionTypeAndIndexAndSubIndexModel subIndexModel, IInjectionModel injectionModel)
        {
            var index = ReferenceEqualsIndexOf(_subIndexModelList, subIndexModel);
            Assign(_injectionModelList, index, injectionModel);
        }

        /// <summary>
        /// Swaps the data model in place, so the InjectData at the same position now leads to the
        /// edited model.
        /// </summary>
        public void Replace(InjectDataDataModel originalInjectDataDataModel, InjectDataDataModel editedInjectDataDataModel)
        {
            var index = ReferenceEqualsIndexOf(_injectDataDataModelList, originalInjectDataDataModel);
            Assign(_injectDataDataModelList, index, editedInjectDataDataModel);
        }

        /// <summary>
        /// Returns a pair of nulls for a null or unknown InjectData. It does the same when the
        /// later links have not been added for that position yet.
        /// </summary>
        public (IInjectionModel injectionModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel) GetModels(InjectData injectData)
        {
            if (injectData is null)
            {
                return (null, null);
            }

            var index = ReferenceEqualsIndexOf(_injectDataList, injectData);
            if (index < 0)
            {
                return (null, null);
            }

            // The bounds checks cover lists that were never filled up to this position. A padded
            // slot also yields null.
            return (index < _injectionModelList.Count ? _injectionModelList[index] : null,
                index < _subIndexModelList.Count ? _subIndexModelList[index] : null);
        }

        /// <summary>
        /// Compares by reference, not by Equals, so two equal but separate objects are not
        /// confused. It searches from the end, so for a repeated reference the last position wins.
        /// Returns -1 when nothing matches.
        /// </summary>
        private static int ReferenceEqualsIndexOf<T>(IList<T> list, T value)
        {
            for (var index = list.Count - 1; index >= 0; index--)
            {
                if (ReferenceEquals(list[index], value))
                {
                    return index;
                }
            }

            return -1;
        }

        private static void Assign<T>(IList<T> list, int index, T value)
        {
            // Grows the list when the position lies past its end. With 1 item and index 3, two
            // default entries fill positions 1 and 2, and the value goes to position 3.
            if (index >= list.Count)
            {
                for (var i = list.Count; i < index; i++)
                {
                    list.Add(default);
                }

                list.Add(value);
                return;
            }

            list[index] = value;
        }
    }
}
