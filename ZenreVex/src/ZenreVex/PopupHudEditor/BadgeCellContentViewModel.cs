/*
 * Wraps a badge cell's model for the popup editor. SetModel copies the badge id, name and popup
 * flag in, GetModel writes the popup assignment back, and a subscription to saved-badge events
 * keeps the shown name current. The assigned-popup dialog view model is created lazily the first
 * time the popup flag turns on. A markup converter in the same file turns a badge id into that
 * badge's view, or into a gray placeholder square when the id matches no badge.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{

    public class BadgeCellContentViewModel : ViewModelBase<BadgeCellContent>, IMultiEntityContainer<Badge>, IMultiEntityCellContent
    {
        private string _Name;
        private int _EntityId;
        private bool _IsPopupAssigned;
        private AssignedPopupDialogViewModel _AssignedPopupDialog;
        
        public BadgeCellContentViewModel(BadgeCellContent model, bool setModel = true, object parent = null) 
            : base(model, setModel, parent)
        {
            // Every saved badge is reported here, and OnBadgeChanged keeps only the one whose id
            // matches this cell.
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Badge>>().Subscribe(OnBadgeChanged);
        }

        public override void SetModel(BadgeCellContent model)
        {
            EntityId = model.Badge.Id;
            Name = model.Badge.Name;
            IsPopupAssigned = model.IsPopupAssigned;

        }

        public override BadgeCellContent GetModel(BadgeCellContent model)
        {
            // The popup counts as assigned only when the flag is on and the dialog holds a nonzero
            // AssigenPopupId. For example, flag on with id 0 stores false.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            // AssignedPopupId is written only for an assigned popup; otherwise the model keeps
            // whatever id it already had.
            if (model.IsPopupAssigned)
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;

            return model;
        }

        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                RaisePropertyChanged();
            }
        }

        public int EntityId
        {
            get => _EntityId;
            set
            {
                _EntityId = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPopupAssigned
        {
            get => _IsPopupAssigned;
            set
            {
                _IsPopupAssigned = value;
                // Turning the flag off keeps the existing dialog, so switching it back on reuses
                // that dialog instead of reading Model.AssignedPopupId again.
                if (value && AssignedPopupDialog == null)
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);

                RaisePropertyChanged();
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get => _AssignedPopupDialog;
            set { _AssignedPopupDialog = value; RaisePropertyChanged(); }
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);
        }

        public object CloneAndReplaceExecute()
        {
            // The cell is repointed at the clone's id, so later edit and clone actions act on the
            // copy rather than the original badge.
            var badge = new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);
            if (badge != null)
                EntityId = badge.Id;

            return badge;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Badge>().EditExecute(EntityId);
        }

        private void OnBadgeChanged(Badge badge)
        {
            // Saves of other badges are ignored.
            if (EntityId == badge.Id)
            {
                EntityId = badge.Id;
                Name = badge.Name;
            }
        }
    }

    public class BadgeIdToBadgeViewConvter:MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding value must be a boxed int badge id; a null or any other type throws at
            // this cast.
            var badge = ((int)value).FindEntity<Badge>();
            if (badge != null)
                return new BadgeViewLogical(badge).GetRootView();
            else
                return new Border() 
                { 
                    Background = System.Windows.Media.Brushes.DimGray, 
                    Width = ConfigDataViewGeneral.Instance.BadgesSize, 
                    Height = ConfigDataViewGeneral.Instance.BadgesSize
                };

        }
    }

}
