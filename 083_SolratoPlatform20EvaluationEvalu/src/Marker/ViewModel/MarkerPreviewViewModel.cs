/*
 * Presents a marker template in the evaluation preview. It shows a method item titled with the
 * number of curve-marker definitions, plus a one-section table listing each of them by name and
 * description. Definitions of other types are left out of both the count and the table. The table
 * is built during construction from the stored model, and the supplied factory turns it into rows.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
	public class MarkerPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
	{
		private const string NameConstant = "Curve markers";

		private MarkerEvaluationTemplateModel Model { get; }

		public IEnumerable<IPreviewDataGridRow> Rows { get; }

		public MarkerPreviewViewModel( 
			MarkerEvaluationTemplateModel model, 
			PreviewDataGridRowsFactory previewDataGridRowsFactory, 
			IEvaluationMethodItemViewModelCallback callback ):
			base(
				$"{NameConstant}: {CurveMarkers(PassThroughNonNull(model)).Count().ToString(CultureInfo.CurrentCulture)}", 
				MethodItemType.Marker,
				callback )
		{
			Model = model;
			Rows = previewDataGridRowsFactory.CreateDataGridRows( CreateTable() );
		}

		/// <summary>
		/// This runs inside the base constructor arguments, before the constructor body, so a null
		/// model is rejected before the title is built. Example: a template with two curve markers
		/// and one exclude definition gives the title "Curve markers: 2".
		/// </summary>
		private static MarkerEvaluationTemplateModel PassThroughNonNull( MarkerEvaluationTemplateModel model )
		{
			if ( model == null )
			{
				throw new ArgumentNullException( nameof( model ) );
			}
			return model;
		}
		
		private static IEnumerable<MarkerDefinitionEvaluationTemplateModel> CurveMarkers( MarkerEvaluationTemplateModel model )
		{
			return model.MarkerDefinitions.Where( m => m.MarkerDefinitionType == MarkerDefinitionType.CurveMarker );
		}

		private PreviewTable CreateTable()
		{
			return new PreviewTable( NameConstant, CreateSection() );
		}

		private PreviewSection CreateSection()
		{
			var section = new PreviewSection( NameConstant );
			// CurveMarkers is a deferred query, so the filter runs once for the Any check and
			// again for the loop.
			if ( CurveMarkers( Model ).Any() )
			{
				foreach ( var curveMarker in CurveMarkers( Model ) )
				{
					section.Add( new PreviewRow( curveMarker.Name, curveMarker.Description ) );
				}
			}
			else
			{
				// A template without curve markers still gets one placeholder row, so the section
				// is never empty.
				section.Add( new PreviewRow( "No curve markers" ) );
			}
			return section;
		}
	}
}
