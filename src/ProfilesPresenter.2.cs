using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenroRix 
{
    internal class ProfilesPresenter
    {
        IProfilesView profilesView = null;

        public ProfilesPresenter( IProfilesView view )
        {
            this.profilesView = view;
        }

        public void Initialize()
        {
            this.BindProfiles();
        }

        private void BindProfiles()
        {
            List<String> ProfileList = MapiPortalAdmin.GetExchangeProfiles();
            // Items must be bound before the lookup below, because that lookup searches the combo
            // box's items.
            profilesView.BindProfiles( ProfileList.ToArray() );

            // The index is -1 when the configured profile is not in the list, which leaves nothing
            // selected.
            profilesView.ProfilesSelectedIndex = profilesView.FindProfileIndex();
        }

        internal void Close()
        {
            String profileName = profilesView.ProfilesSelectedText;
            // Only an empty entry blocks closing; the text is not checked against the list.
            if ( String.IsNullOrEmpty( profileName ) )
            {
                profilesView.ShowWarningMessage( "You must select an profile" );
            }
            else
            {
                profilesView.CloseForm();
            }
        }

    }
}
