namespace SmsRetApi.Services
{
    /// <summary>
    /// Startet den SMS-Retriever; die Plattform registriert ihre Umsetzung beim DependencyService.
    /// </summary>
    public interface IListenToSmsRetriever
    {
        void ListenToSmsRetriever();
    }
}
