namespace SmsRetApi.Models
{
    /// <summary>
    /// The messages that Utilitys.Subscribe and Utilitys.Notify exchange.
    /// </summary>
    public enum Events
    {
        SmsRecieved
    }
}
