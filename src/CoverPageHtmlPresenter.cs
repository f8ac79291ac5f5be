/*
 * Presenter for a cover page HTML view: Ok and Cancel both close the form, and only Cancel marks
 * the view as cancelled.
 */
using System;

namespace FenroRix
{
    public class CoverPageHtmlPresenter
    {
        private ICoverPageHtmView view;

        public CoverPageHtmlPresenter(ICoverPageHtmView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            this.view = view;
        }

        public void Initialize()
        {
            bool isWebServiceClient = ConfigSettings.TransportType == "webserviceclient";
        }

        public void Ok()
        {
            view.CloseForm();
        }

        public void Cancel()
        {
            // Set before CloseForm so the flag is already in place when the form closes.
            view.CancelledForm = true;
            view.CloseForm();
        }

        public void Closing()
        {
        }
    }
}
