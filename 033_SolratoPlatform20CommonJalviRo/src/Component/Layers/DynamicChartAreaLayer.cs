/*
 * Hosts a set of IDynamicChartLayer objects inside one chart layer, giving each its own child
 * visual container and redrawing all of them on every render pass. Layers are added and removed
 * through AddLayer and RemoveLayer, or by assigning a new DynamicLayers list, whose change
 * callback compares the old list against the new one. In each OnRender, every layer receives a
 * fresh Renderer that wraps its container, the axes that are set, the size saved by the last
 * ArrangeOverride and a text measurer. Tooltips, clicks and area selections go to the layers
 * newest first, and unloading disposes the whole set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
	public class DynamicChartAreaLayer : ChartLayer, IDynamicChart, IDisposable
	{
		public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(nameof(XAxis), typeof(Axis), typeof(DynamicChartAreaLayer),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));
		public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(nameof(YAxis), typeof(Axis), typeof(DynamicChartAreaLayer),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));
		/// <summary>
		/// UpdateLayers runs only when a different list is assigned; adding to or removing from the
		/// current list in place changes nothing here.
		/// </summary>
		public static readonly DependencyProperty DynamicLayersProperty = DependencyProperty.Register(nameof(DynamicLayers), typeof(List<IDynamicChartLayer>), typeof(DynamicChartAreaLayer),
				new FrameworkPropertyMetadata(new List<IDynamicChartLayer>(), FrameworkPropertyMetadataOptions.AffectsArrange, UpdateLayers));

		/// <summary>
		/// Per-layer state kept in the Layers dictionary; its LayerVisual is added to LayerVisuals,
		/// which puts it in this element's visual tree.
		/// </summary>
		private class LayerData
		{
			public DynamicLayerVisual LayerVisual { get; } = new DynamicLayerVisual();
		}

		/// <summary>
		///     Could just use a drawing visual, but playing it safe here for performance
		/// </summary>
		private class DynamicLayerVisual : Visual
		{
			/// <summary>
			/// The collection is parented to this container, so visuals added to it become its
			/// visual children, and the two overrides below expose them to WPF for rendering and
			/// hit testing.
			/// </summary>
			public VisualCollection Visuals { get; }

			public DynamicLayerVisual()
			{
				Visuals = new VisualCollection(this);
			}

			protected override Visual GetVisualChild(int index)
			{
				return Visuals[index];
			}

			protected override int VisualChildrenCount
			{
				get { return Visuals.Count; }
			}

			public void AddVisual(Visual visual)
			{
				Visuals.Add(visual);
			}

			public void RemoveVisual(Visual visual)
			{
				Visuals.Remove(visual);
			}

			public void ClearVisuals()
			{
				Visuals.Clear();
			}
		}

		/// <summary>
		/// Handed to one layer per render pass; Add, Remove and ClearVisuals act only on that
		/// layer's own DynamicLayerVisual, and visuals added in earlier passes stay until the layer
		/// removes or clears them.
		/// </summary>
		private class Renderer : IDynamicRedrawing
		{
			public Renderer(IEnumerable<IChartAxis> axis, LayerData data, Size chartAreaSize, ITextFactory textFactory)
			{
				// Copying fixes the lazily filtered axis sequence at construction, so the list
				// stays the same for the whole pass.
				Axis = new List<IChartAxis>(axis);
				this.data = data;
				DrawAreaSize = chartAreaSize;
				TextFactory = textFactory;
			}

			public IReadOnlyList<IChartAxis> Axis { get; }
			public Size DrawAreaSize { get; }
			public ITextFactory TextFactory { get; }

			public IEnumerable<Visual> Visuals
			{
				get { return data.LayerVisual.Visuals.Cast<Visual>(); }
			}

			public void Add(Visual visual)
			{
				data.LayerVisual.AddVisual(visual);
			}

			public void ClearVisuals()
			{
				data.LayerVisual.ClearVisuals();
			}

			public void Remove(Visual visual)
			{
				data.LayerVisual.RemoveVisual(visual);
			}

			private readonly LayerData data;
		}

		public Axis XAxis
		{
			get { return (Axis)GetValue(XAxisProperty); }
			set { SetValue(XAxisProperty, value); }
		}

		public Axis YAxis
		{
			get { return (Axis)GetValue(YAxisProperty); }
			set { SetValue(YAxisProperty, value); }
		}

		public List<IDynamicChartLayer> DynamicLayers
		{
			get { return (List<IDynamicChartLayer>)GetValue(DynamicLayersProperty); }
			set { SetValue(DynamicLayersProperty, value); }
		}

		public DynamicChartAreaLayer()
		{
			// LayerVisuals holds one container per layer, and disposal on Unloaded also disposes
			// every registered layer.
			LayerVisuals = new VisualCollection(this);
			Unloaded += AtUnload;
		}

		private void AtUnload(object sender, RoutedEventArgs e)
		{
			Dispose();
		}

		protected override int VisualChildrenCount
		{
			get { return LayerVisuals.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return LayerVisuals[index];
		}

		/// <summary>
		/// Y comes before X, and an axis that is not set is left out, so a layer may receive zero,
		/// one or two axes; with only XAxis set, the sequence holds just its ChartAxis.
		/// </summary>
		public IEnumerable<IChartAxis> Axis
		{
			get
			{
				// no points in returning not initialized axes
				return (new[] { YAxis?.ChartAxis, XAxis?.ChartAxis }).Where(n => n != null);
			}
		}

		public int NumLayers
		{
			get { return Layers.Count; }
		}

		public bool HasLayer(IDynamicChartLayer layer)
		{
			return Layers.ContainsKey(layer);
		}

		public void AddLayer(IDynamicChartLayer layer)
		{
			// A duplicate throws before any state changes. Otherwise the container joins the
			// visual tree before the layer is initialized, and a first redraw is requested.
			if (HasLayer(layer))
			{
				throw new ArgumentException("Layer is already present", nameof(layer));
			}
			var newLayer = new LayerData();
			LayerDisplayOrder.Add(layer);
			Layers.Add(layer, newLayer);
			LayerVisuals.Add(newLayer.LayerVisual);
			layer.Initialize(this);
			layer.RequestVisualUpdate += InvalidateLayerVisual;
			InvalidateLayerVisual(this, EventArgs.Empty);
		}

		/// <summary>
		/// Any layer's request only invalidates this element, and the next OnRender then rebuilds
		/// every layer, not just the sender.
		/// </summary>
		private void InvalidateLayerVisual(object sender, EventArgs e)
		{
			InvalidateVisual();
		}

		public void RemoveLayer(IDynamicChartLayer layer)
		{
			// An unknown layer is ignored. A known layer is unsubscribed and disposed, so this
			// element owns the layers it holds.
			if (!HasLayer(layer))
			{
				return;
			}
			LayerDisplayOrder.Remove(layer);
			var existingLayer = Layers[layer];
			Layers.Remove(layer);
			LayerVisuals.Remove(existingLayer.LayerVisual);
			layer.RequestVisualUpdate -= InvalidateLayerVisual;
			layer.Dispose();
			InvalidateVisual();
		}

		public override string FindToolTip(Point position)
		{
			// The newest layer is treated as topmost: the last-added layer that returns a non-null
			// tooltip wins, and if none does, the base lookup answers.
			foreach (IDynamicChartLayer layer in Enumerable.Reverse(LayerDisplayOrder))
			{
				string tooltip = layer.Tooltip(position);
				if (tooltip != null)
				{
					return tooltip;
				}
			}
			return base.FindToolTip(position);
		}

		public override void OnAreaSelect(Rect selectedArea)
		{
			// Unlike tooltips, every layer receives the selection, newest first.
			foreach (IDynamicChartLayer layer in Enumerable.Reverse(LayerDisplayOrder))
			{
				layer.AreaSelected(selectedArea);
			}
		}

		public override void OnClicked(Point position, System.Windows.Input.MouseButton changedButton)
		{
			// Every layer receives the click, newest first, and no layer can stop it from reaching
			// the others.
			foreach (IDynamicChartLayer layer in Enumerable.Reverse(LayerDisplayOrder))
			{
				layer.Clicked(position, changedButton);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The size is stored for the Renderer; the children are plain visuals rather than
			// UIElements, so there is nothing to arrange.
			LastDecidedSize = finalSize;
			return finalSize;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			// Layer visuals are rebuilt before base rendering, so invalidating the visual is how
			// any layer gets redrawn.
			UpdateVisuals();
			base.OnRender(drawingContext);
		}

		public override bool IsAxisUsed(Axis axis)
		{
			return XAxis == axis || YAxis == axis;
		}

		public override Range LayerDataRange(bool horizontal)
		{
			// With no layers the range is 0 to 0; otherwise each layer's range is merged in
			// display order.
			if (NumLayers <= 0)
			{
				return new MinMaxRange(0, 0);
			}
			return LayerDisplayOrder.Select(layer => layer.LayerDataRange(horizontal)).Aggregate((a, b) => a.Merge(b));
		}

		internal override void UpdateAfterAxisChange()
		{
			InvalidateVisual();
		}

		private void UpdateVisuals()
		{
			foreach (var layerData in Layers)
			{
				// Loops over the dictionary, not LayerDisplayOrder, and builds a new Renderer and
				// TextMeasure for each layer on every pass.
				layerData.Key.UpdateVisuals(new Renderer(Axis, layerData.Value, LastDecidedSize, new TextMeasure(this)));
			}
		}

		/// <summary>
		/// Old layers missing from the new list are removed and disposed before any new one is
		/// added; a layer present in both lists is kept as it is.
		/// </summary>
		private static void UpdateLayers(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var chart = obj as DynamicChartAreaLayer;
			if (args.OldValue is List<IDynamicChartLayer> oldLayers)
			{
				foreach (var oldLayer in oldLayers)
				{
					// With old [A, B] and new [B, C], A is removed and disposed, B is skipped in
					// both loops, and C is added.
					if (args.NewValue is List<IDynamicChartLayer> keptLayers && keptLayers.Contains(oldLayer))
					{
						continue;
					}
					chart.RemoveLayer(oldLayer);
				}
			}
			if (args.NewValue is List<IDynamicChartLayer> newLayers)
			{
				foreach (var newLayer in newLayers)
				{
					if (chart.HasLayer(newLayer) && args.OldValue is List<IDynamicChartLayer> previousLayers && previousLayers.Contains(newLayer))
					{
						continue;
					}
					chart.AddLayer(newLayer);
				}
			}
		}

		/// <summary>
		/// Keeps insertion order for event dispatch and range merging, while Layers maps each layer
		/// to its container; Add, Remove and Dispose update both together.
		/// </summary>
		private List<IDynamicChartLayer> LayerDisplayOrder { get; } = new List<IDynamicChartLayer>();
		private Dictionary<IDynamicChartLayer, LayerData> Layers { get; } = new Dictionary<IDynamicChartLayer, LayerData>();
		private VisualCollection LayerVisuals { get; }
		/// <summary>
		/// Stays 0 by 0 until the first arrange.
		/// </summary>
		private Size LastDecidedSize { get; set; }

		#region IDisposable Support

		private bool disposedValue;

		protected virtual void Dispose(bool disposing)
		{
			// The disposedValue flag makes later calls a no-op, for example an explicit Dispose
			// after Unloaded has already disposed. Layers are disposed on both paths, including
			// the finalizer.
			if (!disposedValue)
			{
				// Disposal clears the bookkeeping and, when disposing, the child visuals in LayerVisuals.
				foreach (var contents in Layers.Keys)
				{
					contents.Dispose();
				}
				Layers.Clear();
				LayerDisplayOrder.Clear();
				if (disposing)
				{
					LayerVisuals.Clear();
				}

				disposedValue = true;
			}
		}

		~DynamicChartAreaLayer()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion IDisposable Support
	}
}
