using Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Common
{
    /// <summary>
    /// A multi-entity (filter, badge, expression stat …) shown in lists and search dialogs: its
    /// name and description, searchable by name. Editors of an entity derive from it.
    /// </summary>
    public class MultiEntityViewModel<T> : ViewModelBase<T>, ISearchableItem where T : MultiEntity
    {
        private string name;
        private string description;
        private bool hitsSearchCriteria;
        private int searchPriority;

        public MultiEntityViewModel(T model) : base(model)
        {
        }

        public int Id => Model.Id;

        public bool IsLocked => Model.IsLocked;

        public string Name { get => name; set { name = value; RaisePropertyChanged(); } }

        public string Description { get => description; set { description = value; RaisePropertyChanged(); } }

        public string SearchableText => Name;

        public bool HitsSearchCriteria { get => hitsSearchCriteria; set { hitsSearchCriteria = value; RaisePropertyChanged(); } }

        public int SearchPriority { get => searchPriority; set { searchPriority = value; RaisePropertyChanged(); } }

        public override void SetModel(T model)
        {
            base.SetModel(model);
            Name = model.Name;
            Description = model.Description;
        }

        public override T GetModel(T model)
        {
            model.Name = Name;
            model.Description = Description;
            return model;
        }

        public override string ToString() => Name;
    }
}
