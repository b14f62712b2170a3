/*
 * Edits the language setting. SetModel loads the stored choice, and the Language setter saves a
 * change right away and asks for a restart. GetModel stores null when the default language is
 * chosen, so the default keeps following LanguageHelper.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
namespace ZenreVex.Config
{
	public class ConfigLanguagesViewModel : ConfigViewModelBase<ConfigLanguage>
	{
		private bool _isNotSaveOnFirstSetLanguage;
		private Languages _language;

		public ConfigLanguagesViewModel(ConfigLanguage model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{ }

		public override void SetModel(ConfigLanguage model)
		{
			// Set while loading so that the first assignment neither shows the restart dialog nor
			// saves.
			this._isNotSaveOnFirstSetLanguage = true;

			this.Language = model.CustomLanguage ?? LanguageHelper.GetDefaultLanguage();

			this._isNotSaveOnFirstSetLanguage = false;
		}

		public override ConfigLanguage GetModel(ConfigLanguage model)
		{
			if (this.Language != LanguageHelper.GetDefaultLanguage())
				model.CustomLanguage = this.Language;
			else
				model.CustomLanguage = null;

			return model;
		}

		public List<Languages> AvailableLanguages
		{
			get
			{
				return new List<Languages>
							{
								Languages.English,
								Languages.Русский
							};
			}
		}

		public Languages Language
		{
			get { return _language; }
			set
			{
				// Assigning the current value does nothing, so there is no dialog and no save.
				if (_language != value)
				{
					this._language = value;
					RaisePropertyChanged("Language");

					if (!this._isNotSaveOnFirstSetLanguage)
					{
						Workflow.Get<IMessageDialogService>().ShowOkDialog("Restart application to apply language");
						this.GetModel().Save();
					}
				}
			}
		}
	}
}
