namespace SmsRetApi.Models
{
    /// <summary>
    /// Die Nachrichten, die Utilitys.Subscribe und Utilitys.Notify austauschen.
    /// </summary>
    public enum Events
    {
        SmsRecieved
    }
}
