namespace SmsRetApi.Services
{
    /// <summary>
    /// Starts the SMS Retriever; the platform registers its implementation with the DependencyService.
    /// </summary>
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
