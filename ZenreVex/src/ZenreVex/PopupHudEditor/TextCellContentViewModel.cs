/*
 * Adapts a TextCellContent model for editing. SetModel copies the model into observable
 * properties, and GetModel writes them back into a given or new model. While SetModel runs, the
 * settingModel flag stops the Text setter from recording undo steps, so loading a model leaves no
 * undo history. Color ranges and the color filter are built lazily from the model on first read,
 * and a popup dialog view model is created the first time IsPopupAssigned becomes true.
 */
using System.Collections.Generic;
using System;
using System.Windows;

using Common;
using ZenreVex.Model;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
	public class TextCellContentViewModel : ViewModelBase<TextCellContent>, IHasTemplatableFontOptionsViewModel, IHasAlignment
	{
		#region Constructors

		public TextCellContentViewModel(TextCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true)
		: base(model, false, parent)
		{
			// The manager is stored before SetModel runs because SetModel passes it to the new
			// font options view model.
			this.undoRedoManager = undoRedoManager;
			this.SetModel(model);
		}

		#endregion

		#region MVVM Methods

		public override void SetModel(TextCellContent model)
		{
			settingModel = true;
			this.Text = model?.Text;
			

			try
			{
				// The model's font options are used only when present and IsValid; otherwise, or
				// if building them throws InvalidOperationException, the defaults are used.
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions?.IsValid() ?? false ? model.TemplatableFontOptions : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
					x => new FontOptionsViewModel(x),
					undoRedoManager);
			}
			catch (InvalidOperationException)
			{
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
					x => new FontOptionsViewModel(x),
					undoRedoManager);
			}

			// For a null model, the alignments and the popup flag keep their current values.
			if (model != null)
			{
				HorizontalAlignment = model.HorizontalAlignment;
				VerticalAlignment = model.VerticalAlignment;
				IsPopupAssigned = model.IsPopupAssigned;
			}

			settingModel = false;
		}

		public override TextCellContent GetModel(TextCellContent model)
		{
			if (model == null)
				model = new TextCellContent();
			model.Text = this.Text;
			model.ColorRanges = (this.ColorRanges?.GetModel());
			// An empty list is stored as null, so an empty set of color ranges and no color ranges
			// are saved the same way.
			if (model.ColorRanges != null && model.ColorRanges.Count == 0)
				model.ColorRanges = null;
			// Zero is stored when no filter is selected.
			model.ColorRangesDependancyId = (this.FilterToGetColors?.GetModel()?.Id ?? 0);

			model.VerticalAlignment = this.VerticalAlignment;
			model.HorizontalAlignment = this.HorizontalAlignment;

			// The flag is saved as true only with a non-zero popup id; for example, a flag of true
			// with id 0 saves false and leaves AssignedPopupId untouched.
			model.IsPopupAssigned = IsPopupAssigned && (this.AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
			if (model.IsPopupAssigned)
				model.AssignedPopupId = this.AssignedPopupDialog?.AssigenPopupId ?? 0;

			model.TemplatableFontOptions = FontOptions.GetModelOrNull();

			return model;
		}

		#endregion

		#region Properties

		public string Text
		{
			get { return this.text; }
			set
			{
				// An undo step that restores the previous text is recorded only for a real change
				// made outside SetModel, and only when an undo manager exists.
				if (!settingModel && this.text != value && undoRedoManager != null)
				{
					var oldContent = this.text;
					undoRedoManager.Push(new UndoRedoOperation<TextCellContentViewModel>(x => x.Text = oldContent), this, "");
				}

				this.text = value;
				RaisePropertyChanged("Text");
			}
		}

		public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
		{
			get { return fontOptions; }
			set
			{
				fontOptions = value;
				RaisePropertyChanged("FontOptions");
			}
		}

		public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
		{
			get
			{
				// Built on first read from the model's list, or from an empty list when the model
				// has none.
				if (colorRanges == null)
					colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>(), null, null);

				return colorRanges;
			}
			set
			{
				colorRanges = value;
				RaisePropertyChanged("ColorRanges");
			}
		}

		public SelectableMultiEntityViewModel<Filter> FilterToGetColors
		{
			get
			{
				// Built on first read by resolving the model's ColorRangesDependancyId to a
				// Filter.
				if (filterToGetColors == null)
					filterToGetColors = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.FindEntity<Filter>(), true, null);

				return filterToGetColors;
			}
			set
			{
				filterToGetColors = value;
				RaisePropertyChanged("FilterToGetColors");
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set
			{
				verticalAlignment = value;
				RaisePropertyChanged("VerticalAlignment");
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set
			{
				horizontalAlignment = value;
				RaisePropertyChanged("HorizontalAlignment");
			}
		}

		public bool IsPopupAssigned
		{
			get { return isPopupAssigned; }
			set
			{
				isPopupAssigned = value;
				// The dialog is created only once; setting the flag back to false keeps the
				// existing dialog.
				if (value && AssignedPopupDialog == null)
					AssignedPopupDialog = new AssignedPopupDialogViewModel(this.Model.AssignedPopupId);

				RaisePropertyChanged("IsPopupAssigned");
			}
		}

		public AssignedPopupDialogViewModel AssignedPopupDialog
		{
			get { return assignedPopupDialog; }
			set
			{
				assignedPopupDialog = value;
				RaisePropertyChanged("AssignedPopupDialog");
			}
		}

		/// <summary>
		/// Plain storage that raises no change notification.
		/// </summary>
		public string EditableCharBuf { get => this.editableCharBuf; set => this.editableCharBuf = value; }

		public bool IsInEditMode
		{
			get => this.isInEditMode;
			set
			{
				// The notification is raised only when the value actually changes.
				if (value != isInEditMode)
				{
					this.isInEditMode = value;
					RaisePropertyChanged(nameof(IsInEditMode));
				}
			}
		}

		#endregion

		#region Other  Methods

		public override string ToString()
		{
			// Returns "null" so a missing text still yields a string.
			return this.Text ?? "null";
		}

		#endregion

		#region Private Variables

		private readonly UndoRedoManager undoRedoManager;

		bool settingModel;
		string text;
		TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;
		ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
		SelectableMultiEntityViewModel<Filter> filterToGetColors;
		VerticalAlignment verticalAlignment;
		HorizontalAlignment horizontalAlignment;
		bool isPopupAssigned;
		AssignedPopupDialogViewModel assignedPopupDialog;
		string editableCharBuf;
		bool isInEditMode;
		#endregion
	}
}
