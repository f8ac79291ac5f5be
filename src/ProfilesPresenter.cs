using System;
using FenroRix.Properties;

namespace FenroRix
{
	/// <summary>
	/// Presenter for the stand-alone profile picker. It persists only the MAPI profile name.
	/// </summary>
	public class ProfilesPresenter
	{
		private IProfilesView view;

		public ProfilesPresenter(IProfilesView view)
		{
			if (view == null)
				throw new ArgumentNullException("view");

			this.view = view;
		}

		public void Initialize()  
		{
			try
			{
				view.BindProfiles(ProfileManager.GetProfileList());

				if (!string.IsNullOrEmpty(ConfigSettings.MAPIProfile))
				{
					int index = view.FindProfileIndex();
					if (index != -1)
					{
						view.ProfilesSelectedIndex = index;
					}
				}
			}
			catch (Exception ex)
			{
				// catch and continue on with error
				view.ShowWarningMessage(ex.Message);
			}
		}

		public void Close()
		{
			// verify a profile has been selected
			if (view.ProfilesSelectedIndex < 0)
			{
				view.ShowWarningMessage("You must select one of the profile options");
				return;
			}

			// persist the selection
			// save the user explicit configuration
			ConfigSettings.MAPIProfile = view.ProfilesSelectedText;
			view.CloseForm();
		}

	}
}
