/*
 * Renders one stats-table cell as a grid whose children are layered borders, the cell content and
 * an optional corner marker, all driven by a StatsTableCellViewModel taken from the DataContext.
 * OnInitialized builds the first layers and subscribes to the view model's PropertyChanged and
 * Background.ValueChanged events. ViewModel_PropertyChanged then routes each later change to the
 * one builder that adds, updates or removes the matching child. Selection and focus share the
 * isSelected and isFocused flags, and the focus border takes priority over the selection border.
 * Size changes flow the other way, writing the cell's actual size back into the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Common;
using System.ComponentModel;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableCellViewManual : SimpleGrid
	{
        #region Constructors

        public StatsTableCellViewManual() : base()
		{
		}

		#endregion

		#region Other  Methods

		StatsTableCellViewModel vm;
		/// <summary>
		/// Caches the first non-null cast of DataContext, so a later DataContext change is not
		/// picked up by this property.
		/// </summary>
		StatsTableCellViewModel ViewModel => vm = vm ?? (DataContext as StatsTableCellViewModel);

		ContentPresenter contentPresenter;
		Rectangle displayOptionsMarker;

		/// <summary>
		/// Order matters here: borders are built before the content presenter is added, so that the
		/// first RootBorder goes after any existing children and the presenter follows it.
		/// </summary>
		protected override void OnInitialized(EventArgs e1)
		{
			base.OnInitialized(e1);
			DragDropController.SetIsDragSource(this, true);

			// A transparent brush, unlike a null background, makes the empty parts of the grid
			// hit-testable, so drag and drop and clicks register over the whole cell.
			Background = Brushes.Transparent;

			buildBorders();
			this.MinWidth = this.ViewModel.MinWidth;
			this.MinHeight = this.ViewModel.MinHeight;
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
			ViewModel.Background.ValueChanged += Background_ValueChanged;
			this.Unloaded += SimpleGrid_Unloaded;
			this.Loaded += SimpleGrid_Loaded;

            DragDropController.SetIsDropTarget(this, true);
            this.AllowDrop = true;

            // Adding content presenter
            contentPresenter = new ContentPresenter() { Margin = ViewModel.Padding };
			this.Children.Add(contentPresenter);
			contentPresenter.Content = this.ViewModel.Content;
			// Pushes the rendered size into the view model on every resize, so the view model can
			// read the cell's actual dimensions.
			this.SizeChanged += StatsTableCellViewManual_SizeChanged;
			buildDisplayOptionsMarker();
			this.SetIsSelectedSelection(ViewModel.IsSelected);
			this.SetIsFocusedSelection(ViewModel.IsFocused);
		}

        private void Background_ValueChanged(ZenreVex.Model.CellBackgroundViewModel newBackground)
        {
			buildBorders();
		}

        private void StatsTableCellViewManual_SizeChanged(object sender, SizeChangedEventArgs e)
        {
			ViewModel.ActualHeight = this.ActualHeight;
			ViewModel.ActualWidth = this.ActualWidth;
		}

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Each property name maps to exactly one update, and names not listed here are
			// ignored; a RowSpan or ColumnSpan change redraws the parent StatsTableGrid instead of
			// this cell.
			if (e.PropertyName == nameof(ViewModel.MinWidth))
				this.MinWidth = this.ViewModel.MinWidth;
			else if (e.PropertyName == nameof(ViewModel.MinHeight))
				this.MinHeight = this.ViewModel.MinHeight;
			else if (e.PropertyName == nameof(ViewModel.IsFocused))
				this.SetIsFocusedSelection(ViewModel.IsFocused);
			else if (e.PropertyName == nameof(ViewModel.IsSelected))
				this.SetIsSelectedSelection(ViewModel.IsSelected);
			else if (e.PropertyName == nameof(ViewModel.Content))
				this.SetContent(ViewModel.Content);
			else if (e.PropertyName == nameof(ViewModel.IsDisplayOptionsMarkerShown))
				buildDisplayOptionsMarker();
			else if (e.PropertyName == nameof(ViewModel.Padding))
				this.setPadding();
			else if (e.PropertyName == nameof(ViewModel.IsHighLighted))
				this.setHighlight();
			else if (e.PropertyName == nameof(ViewModel.Background) || e.PropertyName == nameof(ViewModel.BorderThickness))
				buildBorders();
			else if (e.PropertyName == nameof(ViewModel.RowSpan) || e.PropertyName == nameof(ViewModel.ColumnSpan))
				this.FindParent<StatsTableGrid>()?.InvalidateVisual();
        }

		/// <summary>
		/// Highlight reuses the selection border, so a highlighted cell looks the same as a
		/// selected one.
		/// </summary>
		void setHighlight() => this.SetIsSelectedSelection(ViewModel.IsHighLighted);

        void setPadding()
		{
			if (contentPresenter != null)
				contentPresenter.Margin = ViewModel.Padding;
		}

		void buildDisplayOptionsMarker()
		{
			
			// Adds the marker only once and drops the reference when hidden, so showing it again
			// builds a fresh rectangle.
			if (ViewModel.IsDisplayOptionsMarkerShown)
			{
				if (displayOptionsMarker == null)
				{
					displayOptionsMarker = displayOptionsMarker ?? buildDisplayOptionsMarker(true);
					this.Children.Add(displayOptionsMarker);
				}

			}
			else
			{
				if (displayOptionsMarker != null)
				{
					this.Children.Remove(displayOptionsMarker);
					displayOptionsMarker = null;
				}
			}


		}

		void SetContent(ViewModelBase content)
		{
			// Null content removes the presenter entirely, and non-null content reuses the
			// existing presenter or creates one.
			if (content != null)
			{
				if (contentPresenter == null)
				{
					contentPresenter = new ContentPresenter();
					this.Children.Add(contentPresenter);
				}

				contentPresenter.Content = content;
			}
			else
			{
				if (contentPresenter != null)
				{
					this.Children.Remove(contentPresenter);
					contentPresenter = null;
				}
			}
		}

		/// <summary>
		/// Both selection and focus borders are built here; only the selected variant gets the
		/// SelectedCellBrush fill, so a focused cell shows an outline only.
		/// </summary>
		Border buildBorder(bool isSelectedBorder)
		{
			var border = new Border()
			{

				BorderThickness = this.ViewModel.SelectionBorderThickness,
				BorderBrush = (Brush)FindResource("Accent400"),
			};

			border.Background = isSelectedBorder ? (Brush)FindResource("SelectedCellBrush") : null;
			// Hit testing is turned off so clicks and drags pass through the overlay to the grid
			// underneath.
			border.IsHitTestVisible = false;
			// The thickness is kept in sync with the view model's SelectionBorderThickness through
			// the binding, which replaces the value assigned in the initializer.
			border.SetBinding(Border.BorderThicknessProperty, new Binding(nameof(ViewModel.SelectionBorderThickness))
			{
				Source = this.DataContext,
				Mode = BindingMode.TwoWay
			});
			// A z-index of 100 keeps the overlay above the content and RootBorder regardless of
			// insertion order.
			Panel.SetZIndex(border, 100);
			return border;
		}
		/// <summary>
		/// The -5 top and right margins push the 11x11 square half outside the cell, so it overlaps
		/// the corner.
		/// </summary>
		Rectangle buildDisplayOptionsMarker(bool isVisible = false)
		{
			var topRighMarker = new Rectangle()
			{
				Width = 11,
				Height = 11,
				Margin = new Thickness(0, -5, -5, 0),
				Fill = (Brush)FindResource("Accent400"),
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Top,
			};

			if (ViewModel != null)
			{
				if (ViewModel.IsDisplayOptionsHidden)
					topRighMarker.ToolTip = "Locked";
				else
					topRighMarker.ToolTip = new DisplayOptionsDescriptionView(ViewModel.DisplayOptions);

			}

			// The item container hosting this cell is raised to z-index 1000 so that the part of
			// the marker outside the cell draws above neighbouring cells.
			var dataContainer = this.FindParent<ItemsControl>()?.ItemContainerGenerator.ContainerFromItem(this.DataContext)?.Cast<UIElement>();
			if (dataContainer != null)
				Panel.SetZIndex(dataContainer, 1000);

			return topRighMarker;
		}

		static StringOrNullToBrushConverter bcvrt = new StringOrNullToBrushConverter();
		public Border RootBorder;
		void buildBorders()
		{
			// A root border is needed when the background is neither null nor "Transparent", or
			// when a non-default border thickness is set; otherwise any existing one is removed.
			if (ViewModel.Background?.Value?.Background != "Transparent" && ViewModel?.Background?.Value?.Background != null || !ViewModel.BorderThickness.IsDefault())
			{
				RootBorder = RootBorder ?? new Border();
				if (!Children.Contains(RootBorder))
				{
					// The root border goes just before the content presenter so it draws
					// underneath the content; without a presenter it is appended at the end.
					var index = Children.Count;
					if (contentPresenter != null && Children.Contains(contentPresenter))
						index = Children.IndexOf(contentPresenter);

					Children.Insert(index, RootBorder);
				}

				// These paths are relative to the inherited DataContext, that is, the cell view
				// model.
				RootBorder.SetBinding(BackgroundProperty, new Binding("Background.Value.Background"));
				RootBorder.SetBinding(Border.BorderBrushProperty, new Binding("Border.Value.BorderBrush")
				{
					Converter = bcvrt
				});
				// With a coloured background but default thickness, a thin 0.2 outline is used.
				RootBorder.BorderThickness = ViewModel.BorderThickness.IsDefault() ? new Thickness(0.2) : ViewModel.BorderThickness;
			}
			else
			{
				if (RootBorder != null )
				{
					if (Children.Contains(RootBorder))
						Children.Remove(RootBorder);
					RootBorder = null;
				}
			}
		}

		bool isSelected = false;
		Border selectionBorder;
		void SetIsSelectedSelection(bool isSelected)
		{
			if (isSelected)
				addSelectedSelection();
			else
				removeSelectedSelection();

		}

		bool isFocused = false;
		Border focusedBorder;
		void SetIsFocusedSelection(bool isFocused)
		{
			if (isFocused)
				addFocusdSelection();
			else
			{
				removeFocusedSelection();
				// Dropping focus restores the selection border if the view model still marks the
				// cell as selected, because the focused state had hidden it.
				if (ViewModel.IsSelected)
					addSelectedSelection();
			}
		}

		void addSelectedSelection()
		{
			// While the cell is focused the selection border is not added, since focus takes
			// priority.
			if (!isSelected && !isFocused)
			{
				selectionBorder = selectionBorder ??  buildBorder(true);
				Children.Add(selectionBorder);
				isSelected = true;
			}
		}

		void removeSelectedSelection()
		{
			if (isSelected && Children.Contains(selectionBorder))
			{
				Children.Remove(selectionBorder);
				isSelected = false;
				selectionBorder = null;
			}
		}
		
		void addFocusdSelection()
		{
			if (!isFocused)
			{
				// The selection border is removed first so that only one overlay is shown at a
				// time.
				removeSelectedSelection();
				focusedBorder = focusedBorder ?? buildBorder(false);
				Children.Add(focusedBorder);
				isFocused = true;
			}
		}

		void removeFocusedSelection()
		{
			if (isFocused && Children.Contains(focusedBorder))
			{
				Children.Remove(focusedBorder);
				isFocused = false;
				focusedBorder = null;
			}
		}

		/// <summary>
		/// Detaches from the view model so an unloaded cell does not keep reacting to its changes.
		/// </summary>
		private void SimpleGrid_Unloaded(object sender, RoutedEventArgs e)
		{
			this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
			ViewModel.Background.ValueChanged -= Background_ValueChanged;
		}

		private void SimpleGrid_Loaded(object sender, RoutedEventArgs e)
		{
			// Removing before adding keeps a single subscription, since OnInitialized has already
			// subscribed before the first Loaded, and re-attaches after an Unloaded.
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
			ViewModel.Background.ValueChanged -= Background_ValueChanged;
			ViewModel.Background.ValueChanged += Background_ValueChanged;
		}
		#endregion
	}
}
