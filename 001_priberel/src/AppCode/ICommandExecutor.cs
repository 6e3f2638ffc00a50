namespace priberel.AppCode
{
    /// <summary>
    /// Runs a list of commands for their triggers, on the calling thread or in the background.
    /// </summary>
    public interface ICommandExecutor
    {
        bool IsRunning { get; set; }

        void Start(bool new_thread);

        void Stop();
    }
}
