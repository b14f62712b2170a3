using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace CalsaLia.Views.Config.GameTypes
{
    /// <summary>
    /// The HUD profiles a game type's hot key switches between, edited as a list of profiles and
    /// stored as their ids. Ids of profiles that no longer exist are dropped.
    /// </summary>
    public class HudProfileHotKeyOptionsViewModel : ViewModelBase<HudProfileHotKeyOptions>
    {
        private ObservableCollection<HudProfile> hudProfiles;

        public HudProfileHotKeyOptionsViewModel(HudProfileHotKeyOptions model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public ObservableCollection<HudProfile> HudProfiles { get => hudProfiles; set { hudProfiles = value; RaisePropertyChanged(nameof(HudProfiles)); } }

        public override void SetModel(HudProfileHotKeyOptions model)
        {
            HudProfiles = new ObservableCollection<HudProfile>(model.HotKeyEntityOptions
                .Select(o => o.Entity.FindEntity<HudProfile>())
                .Where(p => p != null));
        }

        public override HudProfileHotKeyOptions GetModel(HudProfileHotKeyOptions model)
        {
            model.HotKeyEntityOptions = HudProfiles.Select(p => new HudProfileKeyOption { Entity = p.Id }).ToList();
            return model;
        }
    }
}
