namespace FenroRix
{
    public interface ISendThreadedView
    {
        bool TopLevelForm { set; }
        void MinimizeForm();
        void NormalizeForm();
        void HideForm();
        void CloseForm();
        void ApplicationDoEvents();
        /// <summary>
        /// Adds one line to the status list.
        /// </summary>
        void WriteStatus(string status);
    }
}
