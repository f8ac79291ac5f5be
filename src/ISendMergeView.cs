namespace FenroRix
{
    public interface ISendMergeView
    {
        void WriteRecipientStatus(string status);
        void WriteSendStatus(string status);
        /// <summary>
        /// Starts the timer whose ticks call the presenter's TimerTick, every interval milliseconds.
        /// </summary>
        void StartTimer(int interval);
        void StopTimer();
    }
}
