namespace QualaVio.Services
{
    /// <summary>
    /// The platform's progress HUD: shown while a prospect is checked or saved, hidden again
    /// after the call.
    /// </summary>
    public interface LoadDevice
    {
        void ProgressShow();

        void ProgressHide();
    }
}
