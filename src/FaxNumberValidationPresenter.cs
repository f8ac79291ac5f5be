using System;

namespace FenroRix
{

    /// <summary>
    /// Controls the interaction between the FaxNumberValidationView and related Model.
    /// </summary>
    public class FaxNumberValidationPresenter
    {
        #region Private Members

        /// <summary>
        /// The view.
        /// </summary>
        private IFaxNumberValidationView view;

        #endregion Private Members

        /// <summary>
        /// Default constructor. Requires an instance of the view.
        /// </summary>
        /// <param name="view"></param>
        public FaxNumberValidationPresenter(IFaxNumberValidationView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        /// <summary>
        /// Initializes a new instance of the FaxNumberValidationPresenter.
        /// </summary>
        public void Initialize(string faxNumber)
        {
            // Only hands the number to the view for display; the presenter keeps no copy.
            view.FaxNumber = faxNumber;
        }


        /// <summary>
        /// Accepting the leading 1 sets AddOneToNumber before closing. When "don't warn" is
        /// checked, domestic validation is turned off for later numbers whichever answer is given.
        /// </summary>
        public void Yes()
        {
            view.AddOneToNumber = true;
            if (view.DontWarn)
            {
                ConfigSettings.ValidateDomestic = false;
            }
            view.FormClose();
        }

        /// <summary>
        /// Declining leaves AddOneToNumber untouched but still honours the "don't warn" choice
        /// before closing.
        /// </summary>
        public void No()
        {
            if (view.DontWarn)
            {
                ConfigSettings.ValidateDomestic = false;
            }
            view.FormClose();
        }
    }
}
