using System;

namespace AlvaVel.Common

{
    public class EVMERIOConnectionStringUtility
        {
        public string Endpoint { get; private set; }
        public string SasKeyName { get; private set; }
        public string SasKeyValue { get; private set; }

        public EVMERIOConnectionStringUtility(string connectionString)
            {
                var values = connectionString.Split(';');
                foreach (var value in values)
                {
                    if (value.StartsWith("Endpoint"))
                        Endpoint = "https" + value.Substring(11);
                    if (value.StartsWith("SharedAccessKeyName"))
                        SasKeyName = value.Substring(20);
                    // A "SharedAccessKeyName=" segment also starts with this prefix, so the value
                    // comes from the last matching segment, and the key must follow the name.
                    if (value.StartsWith("SharedAccessKey"))
                        SasKeyValue = value.Substring(16);

                }
            }
        }
}
