/*
 * Presenter for a cover page view: Ok and Cancel both close the form, and only Cancel marks it
 * cancelled first.
 */
using System;

namespace FenroRix
{
    public class CoverPagePresenter
    {
        private ICoverPageView view;

        public CoverPagePresenter(ICoverPageView view)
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

        public void Cancel()
        {
            // Set first so the flag is already true when the form closes.
            view.CancelledForm = true;
            view.CloseForm();
        }
    }
}
