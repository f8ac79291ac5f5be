namespace FenroRix
{
	using System;

	public class AboutBoxPresenter
	{
		private IAboutBoxView view;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AboutBoxPresenter"/> class.
		/// </summary>
		/// <param name="view">The view implemented by the form implementing the AboutBox</param> 
		public AboutBoxPresenter(IAboutBoxView view)
		{
			// A missing view fails here at construction rather than later in Initialize.
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			this.view = view;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
            // With an assembly title "Foo", the caption reads "About Foo". The version label gets
            // a "Version " prefix in the same way.
            this.view.FormTitle = string.Format("About {0}", Utils.AssemblyTitle);
            this.view.ProductNameLabel = Utils.AssemblyProduct;
            this.view.ProductVersionLabel = string.Format("Version {0}", Utils.AssemblyVersion);
		}
		#endregion
	}
}
