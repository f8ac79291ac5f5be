/*
 * Presenter for a client matter code view: Ok closes the form at once, while Close reports whether
 * the code string is missing.
 */
using System;

namespace FenroRix
{
    public class ClientMatterCodePresenter
    {
        private IClientMatterCodeView view;

        public ClientMatterCodePresenter(IClientMatterCodeView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            this.view = view;
        }

        public void Initialize()
        {
        }

        public void Ok()
        {
            view.CloseForm();
        }

        public bool Close()
        {
            // Null and empty both count as missing, and true is returned only after the message
            // has been shown.
            if (string.IsNullOrEmpty(view.ClientMatterCodeString))
            {
                view.ShowMessage("You must supply a client case matter");
                return true;
            }

            return false;
        }
    }
}
