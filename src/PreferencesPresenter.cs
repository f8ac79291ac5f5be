/*
 * Runs a preferences dialog through IPreferencesView. LoadSettings pushes stored or imported
 * values into the view, and the change handlers enable Apply and keep paired options opposite.
 * SaveSettings checks the view and writes to ConfigSettings; ApplyChanges and Ok both call it, and
 * Ok reads the FormCancelled flag it leaves behind. Settings can be exported to an XML file, or
 * imported from one back into the view through LoadSettings. On import, importedPassword is kept
 * so that a later save can store it while the password box shows only a mask.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using FenroRix.Properties;
using DropFolderFaxBL;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;

namespace FenroRix
{
	public class PreferencesPresenter
	{
		private static ILog log = LogManager.GetLogger("PreferencesPresenter");
		private IPreferencesView view;
		/// <summary>
		/// Set only by ImportSettings, from the deserialized settings, and kept for the presenter's
		/// lifetime. SaveSettings passes it through Utils.Decrypt when the password box still holds
		/// the mask.
		/// </summary>
		private string importedPassword;

		public PreferencesPresenter(IPreferencesView view)
		{
			if (view == null)
				throw new ArgumentNullException("view");

			this.view = view;
		}

		/// <summary>
		/// Wraps Settings.Default in a PreferenceSettings so the same loading path serves both
		/// startup and ImportSettings.
		/// </summary>
		public void Initialize()
		{
			// Call 'LoadSettings'
			LoadSettings(new PreferenceSettings(Settings.Default));
		}

		/// <summary>
		/// Fills the view only and writes nothing to ConfigSettings. Values reach the stored
		/// configuration only when SaveSettings runs.
		/// </summary>
		private void LoadSettings(PreferenceSettings settings)
		{
			// get lists
			List<Transport> transports = new List<Transport>();

			// bind list
			view.BindTransports(transports);

			// defaults
			if (settings.AlwaysPromptForProfile)
			{
				// Only the chosen option of the pair is set true here. AlwaysPromptChanged and
				// UseProfileChanged keep the two opposite when they fire.
				view.AlwaysPrompt = true;
			}
			else
			{
				view.UseProfile = true;
			}
			view.ValidateFaxNumber = settings.ValidateDomestic;

			// A failure while listing or selecting profiles is logged and skipped, so the
			// remaining fields below still load.
			try
			{
				string[] profiles = ProfileManager.GetProfileList();
				view.BindProfiles(profiles);

				if (!string.IsNullOrEmpty(settings.MAPIProfile))
				{
					// A stored profile name missing from the list gives -1 and leaves the
					// selection as it was. With no stored name, a single listed profile gets
					// selected, while two or more leave nothing selected.
					int index = view.FindProfileIndex(settings.MAPIProfile);
					if (index != -1)
						view.ProfilesSelectedIndex = index;
				}
				else if (profiles != null && profiles.Length == 1)
				{
					// Only one profile returned, select that profile by
					// default
					view.ProfilesSelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				log.Error("Error loading profiles: " + ex.Message);
			}

			view.ActiveTransportTechnologySelectedValue = settings.TransportType;
			view.SendFaxCoverPage = settings.AlwaysIncludeCoverPage;
			view.DisplaySendingDialog = settings.DisplaySendingDialog;

			if (settings.AlwaysDisplayFaxDialog)
			{
				view.AlwaysDisplayDialog = true;
			}
			else
			{
				view.DisplayDialogOnlyIfRequired = true;
			}

			view.CoverPageName = settings.ServerSideCoverPageName;
			view.WebServiceNotificationEmailAddress = settings.WebServiceNotifiationEmailAddress;
			view.WebServiceUserName = settings.WebServiceUsername;

			if (!string.IsNullOrEmpty(settings.WebServicePassword))
			{
				// A non-empty stored password is shown only as a mask. SaveSettings treats any
				// value containing "***" as unchanged (or as the imported password after an
				// import), so this mask text must keep that substring.
				view.WebServicePassword = "**********";
			}

			view.IncludeDeliveredImageWithNotificationEmail = settings.IncludeDeliveredImageWithNotificationEmail;
			view.AlwaysIncludeCoverPage = settings.AlwaysIncludeCoverPage;

			view.SenderCompany = settings.SenderCompany;
			view.SenderFax = settings.SenderFax;
			view.SenderName = settings.SenderName;
			view.SenderPhone = settings.SenderPhone;

			// ImportSettings sets this flag true before loading, so imported values can be applied
			// straight away.
			view.PreferencesApplyButtonEnabled = settings.ApplyButtonEnabled;

			// LoadSettings turns this button on, and the username and password change handlers
			// turn it off.
			view.ValidateWebServiceButtonEnabled = true;

			// Tab visibility
			SetupTabs(view.ActiveTransportTechnologySelectedValue);
		}

		/// <summary>
		/// Shows or hides tabs by transport value. Any value outside the three cases leaves every
		/// tab as it is.
		/// </summary>
		private void SetupTabs(string transportType)
		{
			switch (transportType)
			{
				case "webserviceclient":
					view.HideExtendedEmailTab();
					view.ShowWebServiceTab();
					view.ShowCoverTab();
					break;

				case "emapi":
					view.ShowExtendedEmailTab();
					view.HideWebServiceTab();
					view.HideCoverTab();
					break;

				case "emailclient":
					view.HideExtendedEmailTab();
					view.HideWebServiceTab();
					view.HideCoverTab();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Each validation failure highlights a field, sets FormCancelled to true and returns
		/// before anything further is written. An exception is logged and shown without changing
		/// FormCancelled.
		/// </summary>
		private void SaveSettings()
		{
			try
			{
				// General
				bool includeCoverPage = false;

				// These three are written before the transport checks, so they persist even when a
				// check below returns early.
				ConfigSettings.AlwaysDisplayFaxDialog = view.AlwaysDisplayDialog;
				ConfigSettings.DisplaySendDialog = view.DisplaySendingDialog;
				ConfigSettings.ValidateDomestic = view.ValidateFaxNumber;

				// When no transport is selected, the view is reset to the stored transport, so the
				// value saved below falls back to it.
				if (view.ActiveTransportTechnologySelectedIndex == -1)
				{
					view.ActiveTransportTechnologySelectedValue = ConfigSettings.TransportType;
				}

				includeCoverPage = view.SendFaxCoverPage;

				string transportType = view.ActiveTransportTechnologySelectedValue;
				switch (transportType)
				{
					#region Web Service

					case "webserviceclient":     // webserviceclient

						// validation
						if (string.IsNullOrEmpty(view.WebServiceNotificationEmailAddress))
						{
							view.ShowWarningMessage("You must set a notification email address");
							view.SelectWebServiceTab();
							view.WebServiceNotificationEmailAddressSetFocus();
							view.WebServiceNotificationEmailAddressBackColor = Color.Yellow;
							view.FormCancelled = true;
							return;
						}

						if (!Regex.IsMatch(view.WebServiceNotificationEmailAddress,
												   @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?"))
						{
							view.ShowWarningMessage("Please supply a valid email address");
							view.SelectWebServiceTab();
							view.WebServiceNotificationEmailAddressSetFocus();
							view.WebServiceNotificationEmailAddressBackColor = Color.Yellow;
							view.FormCancelled = true;
							return;
						}

						if (string.IsNullOrEmpty(view.WebServiceUserName))
						{
							view.ShowWarningMessage("You must set a username");
							view.SelectWebServiceTab();
							view.WebServiceUserNameSetFocus();
							view.WebServiceUserNameBackColor = Color.Yellow;
							view.FormCancelled = true;
							return;
						}

						// The mask text is non-empty, so a masked password passes this check.
						if (string.IsNullOrEmpty(view.WebServicePassword))
						{
							view.ShowWarningMessage("You must set a password");
							view.SelectWebServiceTab();
							view.WebServicePasswordSetFocus();
							view.WebServicePasswordBackColor = Color.Yellow;
							view.FormCancelled = true;
							return;
						}

						ConfigSettings.IncludeDeliveredImageWithNotificationEmail = view.IncludeDeliveredImageWithNotificationEmail;
						ConfigSettings.WebServiceNotificationEmailAddress = view.WebServiceNotificationEmailAddress;
						ConfigSettings.WebServiceUsername = view.WebServiceUserName;

						// prvent storing of the password if it has been masked. Only want to store if it has changed. The Validate Credentials button
						// is the only thing that locks down the credentials.
						// A mask over an imported password stores the imported one.
						if (!view.WebServicePassword.Contains("***"))
						{
							ConfigSettings.WebServicePassword = view.WebServicePassword;
						}
						else if (!string.IsNullOrEmpty(importedPassword))
						{
							// An imported value goes through Utils.Decrypt before it is stored,
							// while a typed password is stored as entered. If the box is masked
							// and nothing was imported, the stored password is not touched.
							ConfigSettings.WebServicePassword = Utils.Decrypt(importedPassword);
						}

						ConfigSettings.SenderCompany = view.SenderCompany;
						ConfigSettings.SenderFax = view.SenderFax;
						ConfigSettings.SenderName = view.SenderName;
						ConfigSettings.SenderPhone = view.SenderPhone;

						break;

					#endregion Web Service

					#region Extended MAPI

					case "emapi":    // emapi

						// validation
						if (!view.AlwaysPrompt && !view.UseProfile)
						{
							view.ShowWarningMessage("You must select one of the profile options");
							view.SelectExtendedEmailTab();
							view.FormCancelled = true;
							return;
						}

						// With UseProfile chosen, a profile must be selected before its text is
						// stored as the MAPI profile.
						if (view.UseProfile)
						{
							if (view.ProfilesSelectedIndex < 0)
							{
								view.ShowWarningMessage("You must select a profile");
								view.SelectExtendedEmailTab();
								view.UseProfileSetFocus();
								view.FormCancelled = true;
								return;
							}

							ConfigSettings.AlwaysPromptForProfile = false;
							ConfigSettings.MAPIProfile = view.ProfilesSelectedText;
						}
						else
						{
							// MAPIProfile is not cleared here, so a previously stored name stays
							// in the configuration.
							ConfigSettings.AlwaysPromptForProfile = true;
						}
						break;

					#endregion Extended MAPI

					#region UNSUPPORTED
					// This case and unknown values save no transport-specific settings, but they
					// still reach the common writes below.
					case "emailclient": // notsupported
						break;

					#endregion UNSUPPORTED

					default:
						break;
				}

				// update coverpage option
				ConfigSettings.AlwaysIncludeCoverPage = includeCoverPage;
				// Read back from Settings.Default rather than from includeCoverPage.
				view.AlwaysIncludeCoverPage = Settings.Default.AlwaysIncludeCoverPage;

				// The transport type and cover page name are written only after all checks for the
				// chosen transport have passed.
				ConfigSettings.TransportType = transportType;
				ConfigSettings.ServerSideCoverPageName = view.CoverPageName;

				// Clearing the flag on success is what lets Ok close the form.
				view.FormCancelled = false;
			}
			catch (Exception ex)
			{
				log.Error("Error saving changes", ex);
				view.ShowErrorMessage("Error saving changes");
			}
		}

		/// <summary>
		/// The steps after SaveSettings run even when validation failed. Apply is disabled and the
		/// password is masked either way.
		/// </summary>
		public void ApplyChanges()
		{
			// Call Save so that the information is persisted
			SaveSettings();

			view.PreferencesApplyButtonEnabled = false;

			// mask the password
			if (!string.IsNullOrEmpty(view.WebServicePassword))
			{
				// The mask contains "***", so the next save treats the password as unchanged.
				view.WebServicePassword = "**********";
			}

			view.ValidateWebServiceButtonEnabled = true;
		}

		public void Ok()
		{
			// Call Save so that the information is persisted
			SaveSettings();
			// Only close the form if no validation errors are found
			if (!view.FormCancelled)
				view.CloseForm();
		}

		/// <summary>
		/// CoverPageNameVisible is only ever set true here, never false.
		/// </summary>
		public void ActiveTransportTechnologyChanged()
		{
			view.PreferencesApplyButtonEnabled = true;

			if (view.ActiveTransportTechnologySelectedValue == "webserviceclient")
			{
				view.PanelNotificationEmailAddressEnabled = true;
				view.PanelProfilesEnabled = false;
			}
			else
			{
				view.PanelNotificationEmailAddressEnabled = false;
				view.PanelProfilesEnabled = true;
				view.CoverPageNameVisible = true;
			}
		}

		/// <summary>
		/// Tab visibility follows the selected transport only through this handler and
		/// LoadSettings.
		/// </summary>
		public void ActiveTransportTechnologyUserChanged()
		{
			SetupTabs(view.ActiveTransportTechnologySelectedValue);
		}

		public void GeneralEmailDomainChanged()
		{
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// Keeps the two dialog options opposite, so exactly one of them is on after the handler
		/// runs.
		/// </summary>
		public void DisplayDialogAlwaysChanged()
		{
			if (view.AlwaysDisplayDialog)
			{
				view.DisplayDialogOnlyIfRequired = false;
			}
			else
			{
				view.DisplayDialogOnlyIfRequired = true;
			}
			view.PreferencesApplyButtonEnabled = true;
		}

		public void DisplayDialogOnlyIfRequiredChanged()
		{
			if (view.DisplayDialogOnlyIfRequired)
			{
				view.AlwaysDisplayDialog = false;
			}
			else
			{
				view.AlwaysDisplayDialog = true;
			}
			view.PreferencesApplyButtonEnabled = true;
		}

		public void DisplaySendingDialogChanged()
		{
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// Mirrors the cover page checkbox into AlwaysIncludeCoverPage.
		/// </summary>
		public void SendFaxCoverPageChanged()
		{
			view.AlwaysIncludeCoverPage = view.SendFaxCoverPage;
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// Saves nothing; the true flag tells callers the dialog was dismissed.
		/// </summary>
		public void Cancel()
		{
			view.FormCancelled = true;
			view.CloseForm();
		}

		public void ValidateFaxNumberChanged()
		{
			view.PreferencesApplyButtonEnabled = true;
		}

		public void CoverPageNameChanged()
		{
			view.CoverPageNameBackColor = Color.Empty;
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// The validate button stays off after this edit until ApplyChanges or LoadSettings turns
		/// it back on.
		/// </summary>
		public void WebServiceUsernameChanged()
		{
			view.WebServiceUserNameBackColor = Color.Empty;
			view.PreferencesApplyButtonEnabled = true;

			// lock on validate credentials until a change has occurred on username or password
			view.ValidateWebServiceButtonEnabled = false;
		}

		public void WebServicePasswordChanged()
		{
			view.WebServicePasswordBackColor = Color.Empty;
			view.PreferencesApplyButtonEnabled = true;

			// lock on validate credentials until a change has occurred on username or password
			view.ValidateWebServiceButtonEnabled = false;
		}

		public void WebServiceNotificationEmailAddressChanged()
		{
			view.WebServiceNotificationEmailAddressBackColor = Color.Empty;
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// Writes straight to ConfigSettings instead of waiting for SaveSettings, and does not
		/// enable Apply.
		/// </summary>
		public void IncludeDeliveredImageWithNotificationEmailChanged()
		{
			ConfigSettings.IncludeDeliveredImageWithNotificationEmail = view.IncludeDeliveredImageWithNotificationEmail;
		}

		public void AlwaysPromptChanged()
		{
			if (view.AlwaysPrompt)
			{
				view.UseProfile = false;
			}
			else
			{
				view.UseProfile = true;
			}
			view.PreferencesApplyButtonEnabled = true;
		}

		public void UseProfileChanged()
		{
			if (view.UseProfile)
			{
				view.AlwaysPrompt = false;
			}
			else
			{
				view.AlwaysPrompt = true;
			}
			view.PreferencesApplyButtonEnabled = true;
		}

		public void ProfilesChanged()
		{
			view.PreferencesApplyButtonEnabled = true;
		}

		/// <summary>
		/// Tests the credentials already stored in ConfigSettings, not the text in the view. This
		/// is why edits disable the validate button until they are applied. Only the exact string
		/// "success" counts as valid; anything else is shown as the error text.
		/// </summary>
		public void ValidateWebPreferences()
		{
			WebServiceMessage service = new WebServiceMessage();

			service.ServiceUserName = ConfigSettings.WebServiceUsername;

			service.ServicePassword = ConfigSettings.WebServicePassword;
			service.ServiceLocation = ConfigSettings.WebServiceUrl;
			string validationError = service.ValidateCredentials();
			if (validationError == "success")
			{
				view.ShowMessage("Credentials Validated");
			}
			else
			{
				view.ShowErrorMessage(validationError);
			}
		}

		public void Import()
		{
			view.ShowSettingsImport();
		}

		public void Export()
		{
			view.ShowSettingsExport();
		}

		/// <summary>
		/// Serializes the current Settings.Default as XML. File.CreateText replaces an existing
		/// file of that name. Errors are logged and shown, and the finally block logs the method's
		/// exit either way.
		/// </summary>
		internal void ExportSettings(string fileName)
		{
			try
			{
				PreferenceSettings settings = new PreferenceSettings(Settings.Default);
				XmlSerializer serializer = new XmlSerializer(typeof(PreferenceSettings));
				using (TextWriter textWriter = File.CreateText(fileName))
				{
					serializer.Serialize(textWriter, settings);
				}
			}
			catch (Exception ex)
			{
				log.Error("Unhandled error while attempting export settings", ex);
				view.ShowMessage("Unhandled error while attempting export settings: " + ex.Message);
			}
			finally
			{
				log.DebugFormat("<<< {0}", "ExportSettings");
			}
		}

		/// <summary>
		/// Has no try/catch, so file or XML errors reach the caller. A null result from Deserialize
		/// is reported as a warning instead of being loaded. Loaded values stay in the view until
		/// Apply or Ok saves them.
		/// </summary>
		public void ImportSettings(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PreferenceSettings));
			using (TextReader textReader = File.OpenText(fileName))
			{
				PreferenceSettings settings = serializer.Deserialize(textReader) as PreferenceSettings;
				if (settings == null)
				{
					log.Error("Unable to load settings, settings object returned was null");
					view.ShowWarningMessage("Unable to load settings");
				}
				else
				{
					// When loading then turn Apply Button enabled on, we
					// set this to false after the form has been initially
					// loaded
					settings.ApplyButtonEnabled = true;
					// Kept before LoadSettings replaces the password box with the mask, so
					// SaveSettings can still store the imported value.
					this.importedPassword = settings.WebServicePassword;
					this.LoadSettings(settings);
				}
			}
		}
	}
}
