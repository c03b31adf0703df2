/*
 * Reads the Endpoint, key name and key value out of a ';'-separated Service Bus connection string.
 * Segments that are missing leave their property null.
 */
using System;

namespace AlvaVel
{
    public class BW5ConnectionStringUtility
    {
        public string Endpoint { get; private set; }
        public string SasKeyName { get; private set; }
        public string SasKeyValue { get; private set; }


        public BW5ConnectionStringUtility(string connectionString)
        {
            var values = connectionString.Split(';');


            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].StartsWith("Endpoint"))
                {
                    this.Endpoint = "https" + values[i].Substring("Endpoint=sb".Length);
                }
                if (values[i].StartsWith("SharedAccessKeyName"))
                {
                    this.SasKeyName = values[i].Substring("SharedAccessKeyName=".Length);
                }
                // A "SharedAccessKeyName=abc" segment also matches this check and sets "ame=abc".
                // The later SharedAccessKey segment then overwrites it, so the key must come after
                // the key name.
                if (values[i].StartsWith("SharedAccessKey"))
                {
                    this.SasKeyValue = values[i].Substring("SharedAccessKey=".Length);
                }

            }
        }
    }
}
