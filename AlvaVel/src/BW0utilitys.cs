using System;
using System.Threading.Tasks;

namespace AlvaVel
{
	internal class BW0utilitys
	{
		private object thisLock = new object();
		/// <summary>
		/// The lock belongs to one instance. Callers create new instances, so it only serializes
		/// writes made through the same object.
		/// </summary>
		public async Task<bool> Vsaveset(string VarName, string value)
		{
			return await Task.Run(() =>
			{
				lock (thisLock)
				{
					var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", Android.Content.FileCreationMode.MultiProcess);
					var prefEditor = prefs.Edit();

					prefEditor.PutString(VarName, value);
					// Apply writes in the background; the Commit below also writes synchronously.
					prefEditor.Apply();

					// API 26 & Below
					prefEditor.Commit();

					prefEditor.Dispose();

					return true;
				}
			});
		}

		public async Task<String> Vretrieveset(string VarName)
		{
			return await Task.Run(() => 
			{
				var prefs = Android.App.Application.Context.GetSharedPreferences("NEUSP", Android.Content.FileCreationMode.MultiProcess);

				String defaultValue = null;
				// Returns null when the key was never stored, which is why callers test for null.
				return prefs.GetString(VarName, defaultValue);
		});

		}

	}
}
