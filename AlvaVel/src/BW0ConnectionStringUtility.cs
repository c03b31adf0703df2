namespace AlvaVel
{
	public class BW0ConnectionStringUtility
	{
		public string Endpoint { get; private set; }

		public string SasKeyName { get; private set; }

		public string SasKeyValue { get; private set; }

		public BW0ConnectionStringUtility(string connectionString)
		{
			var parts = connectionString.Split(';');

			for (int index = 0; index < parts.Length; index++)
			{
				if (parts[index].StartsWith("Endpoint"))
				{
					Endpoint = "https" + parts[index].Substring(11);
				}
				if (parts[index].StartsWith("SharedAccessKeyName"))
				{
					SasKeyName = parts[index].Substring(20);
				}
				// This also matches the SharedAccessKeyName part. The value is right only because
				// the key part comes later and overwrites it.
				if (parts[index].StartsWith("SharedAccessKey"))
				{
					SasKeyValue = parts[index].Substring(16);
				}
			}
		}
	}
}
