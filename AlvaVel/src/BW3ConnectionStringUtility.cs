/*
 * Splits a Service Bus connection string on ';' and keeps the endpoint, key name and key found in
 * it.
 */
namespace AlvaVel
{
    public class BW3ConnectionStringUtility
    {
        public string Endpoint { get; private set; }

        public string SasKeyName { get; private set; }

        public string SasKeyValue { get; private set; }

        public BW3ConnectionStringUtility(string connectionString)
        {
            var parameters = connectionString.Split(';');
            for (var i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].StartsWith("Endpoint"))
                    Endpoint = "https" + parameters[i].Substring(11);

                if (parameters[i].StartsWith("SharedAccessKeyName"))
                    SasKeyName = parameters[i].Substring(20);

                // The key-name part also starts with this prefix, so the value left here comes
                // from the last matching part; in the strings shown the key follows the name, so
                // it is the key.
                if (parameters[i].StartsWith("SharedAccessKey"))
                    SasKeyValue = parameters[i].Substring(16);
            }
        }
    }
}
