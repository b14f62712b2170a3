using System.Collections.ObjectModel;
using System.Linq;
using CalsaLia.Views.Config.GameTypes;
using Common;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// Fills the profile's editors from the model and keeps the HUD and popup pickers in step
    /// with the profiles in the repositories.
    /// </summary>
    public partial class GameTypeProfileViewModel
    {
        public override void SetModel(GameTypeProfile model)
        {
            GameTypesRange = new GameTypesRangeViewModel(model.GameTypesRange, true, this);
            Name = model.Name;
            PopupProfile = model.PopupProfileId.FindEntity<PopupProfile>();
            DefaultHudProfile = model.DefaultHudProfileId.FindEntity<HudProfile>();
            FishRegOption = new FishRegOptionViewModel(model.FishRegOption, true, this);
            HudProfileHotKeyOptions = new HudProfileHotKeyOptionsViewModel(model.HudProfileHotKeyOptions, true, this);
        }

        /// <summary>
        /// The chosen HUD is looked up again by id, so a saved (reloaded) profile stays chosen and
        /// a deleted one is cleared.
        /// </summary>
        private void UpdateAvailableHuds()
        {
            AvailableHuds = new ObservableCollection<HudProfile>(Workflow.Get<EntityRepository<HudProfile>>().Entities);
            DefaultHudProfile = AvailableHuds.FirstOrDefault(h => h.Id == DefaultHudProfile?.Id);
        }

        private void UpdateAvailablePopups()
        {
            AvailablePopups = new ObservableCollection<PopupProfile>(Workflow.Get<EntityRepository<PopupProfile>>().Entities);
            PopupProfile = AvailablePopups.FirstOrDefault(p => p.Id == PopupProfile?.Id);
        }
    }
}
