using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Placeholders;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Parsers
{
	/// <summary>
	/// The HUD menu of one seat: the HUD profiles and game types to pick from. A pick is handed to
	/// the table's switch observer, which shows the table's hand again with it.
	/// </summary>
	public class HudMenuViewModel : ObservableObject
	{
		public HudMenuViewModel(GameTypeProfile gameType, int hudProfileId, ISwitchProfileDialogObserver switchObserver, IntPtr windowHandle)
		{
			SwitchHudProfileCommand = new RelayCommand<HudProfile>(h => switchObserver?.OnProfileSwitched(gameType, h.Id), h => h != null);
			SwitchGameTypeCommand = new RelayCommand<GameTypeProfile>(h => switchObserver?.OnGameTypeSwitched(h, hudProfileId), h => h != null);
		}

		public List<HudProfile> HudProfiles => Workflow.Get<EntityRepository<HudProfile>>().Entities.ToList();

		public List<GameTypeProfile> GameTypes => ConfigGameTypes.I.GameTypeProfiles;

		public RelayCommand<HudProfile> SwitchHudProfileCommand { get; }

		public RelayCommand<GameTypeProfile> SwitchGameTypeCommand { get; }
	}
}
