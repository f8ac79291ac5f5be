namespace FenroRix
{
    public interface IOptionsView
    {
        /// <summary>
        /// True when the dialog was dismissed rather than confirmed.
        /// </summary>
        bool CancelledForm { get; set; }
        void CloseForm();
    }
}
