using System;

namespace FenroRix
{
    /// <summary>
    /// Controls the interaction between the OptionsView and related Model.
    /// </summary>
    public class OptionsPresenter
    {
        #region Private Members

        /// <summary>
        /// The view.
        /// </summary>
        private IOptionsView view;

        #endregion Private Members

        /// <summary>
        /// Default constructor. Requires an instance of the view.
        /// </summary>
        /// <param name="view"></param>
        public OptionsPresenter(IOptionsView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        /// <summary>
        /// Initializes a new instance of the OptionsView.
        /// </summary>
        public void Initialize()
        {
        }

        #region Form Processing

        /// <summary>
        /// Process the Ok.
        /// </summary>
        public void Ok()
        {
            // CancelledForm records which button closed the dialog, so the caller can read it
            // after CloseForm returns.
            view.CancelledForm = false;
            view.CloseForm();
        }

        /// <summary>
        /// Process the Cancel.
        /// </summary>
        public void Cancel()
        {
            // Cancel sets CancelledForm to true so the caller can tell the dialog was dismissed
            // rather than confirmed.
            view.CancelledForm = true;
            view.CloseForm();
        }

        #endregion
    }
}
