/*
 * Shows a web map inside a fragment, but only when the static UserCall flag was set before the
 * fragment was shown. OnActivityCreated clears that flag. If no stored consent exists, it shows a
 * non-cancelable dialog with a linked privacy notice and waits on a TaskCompletionSource that the
 * two button handlers complete. Accepting saves the consent, so later openings skip the dialog;
 * declining brings the start page fragment back. After consent, the WebView loads a search centred
 * on the last known location if a stored setting allows it, and the plain map otherwise.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Gms.Location;
using Android.Locations;
using AlvaVel.Common;
using AndroidX.Fragment.App;
using Android.Webkit;
using Android.App;
using AlvaVel.Helpers;

namespace AlvaVel.Fragments
{
	public class WheelMap : AndroidX.Fragment.App.Fragment
	{
        private FusedLocationProviderClient fusedLocationProviderClient;
		/// <summary>
		/// Holds the user's answer to the consent dialog: AGB_True completes it with true and
		/// AGB_False with false, while OnActivityCreated waits on its task.
		/// </summary>
		private System.Threading.Tasks.TaskCompletionSource<bool> agbConsent;
		/// <summary>
		/// Static, so the flag is shared by every instance. If it is not true, OnActivityCreated
		/// returns before doing anything.
		/// </summary>
		private static bool v_UserCall;
		public static bool UserCall { get => v_UserCall; set => v_UserCall = value; }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
		}
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}
		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);
		}
		public static WheelMap NewInstance()
		{
			var frag1 = new WheelMap { Arguments = new Bundle() };
			return frag1;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// The layout is inflated without a parent; the WebView is later looked up through
			// View, which is this inflated layout.
			return inflater.Inflate(Resource.Layout.wmap, null);
		}

		private void StartNewActivity(object sender)
		{
			var intent = new Android.Content.Intent(Activity, typeof(AlvaVel.Common.WebPageLoad));
			StartActivity(intent);
		}
		private void StartNewActivityM(object sender)
		{
			var intent = new Android.Content.Intent(Activity, typeof(MainActivity));
			StartActivity(intent);
		}

		public override async void OnActivityCreated(Bundle savedInstancesState)
		{

			base.OnActivityCreated(savedInstancesState);
			if (!UserCall) { return; }
			// The flag is cleared at once, so a recreated fragment does not show the dialog or
			// load the map again unless a caller sets the flag again.
			UserCall = false;
			bool WheelAGB = false;
			utilitys _Util = new utilitys();
			// Any non-null stored value counts as consent; its content is not checked.
			var result = await _Util.Vretrieveset("WheelAGB");
			if (result != null)
			{
				WheelAGB = true;
			}

			var res = Resources;
			AlertDialog.Builder adb = new AlertDialog.Builder(Context);

			if (!WheelAGB)
			{
				RSSView.MainSpeachOn = false;
				string wahl = "<BR>Sie werden jetzt zu einem Angebot von Wheelmap.org weitergeleitet. Um Wheel Map über diese App nuzen zu können, müssen Sie der";
				wahl = wahl + "  <a href='https://news.wheelmap.org/datenschutzerklaerung/'>" + "Datenschutzerklärung</a> von Wheelmap.org zustimmen.";
				Android.Widget.TextView tv = new Android.Widget.TextView(Android.App.Application.Context);

				// The FromHtml overload that takes options exists only from API level 24 (N);
				// older versions use the single-argument form.
				if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.N)
				{
					tv.TextFormatted = Android.Text.Html.FromHtml(wahl, Android.Text.FromHtmlOptions.ModeLegacy);
				}
				else
				{
					tv.TextFormatted = Android.Text.Html.FromHtml(wahl);
				}

				tv.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
				// Without LinkMovementMethod, the anchor in the text would be drawn as a link but
				// could not be tapped.
				tv.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

				adb.SetView(tv);
				adb.SetCancelable(false);
				adb.SetPositiveButton(res.GetString(Resource.String.AGBZustimmen), AGB_True);
				adb.SetNegativeButton(res.GetString(Resource.String.AGBAblehnen), AGB_False);
				// The source is created before Show so that a button click always finds it; the
				// handlers use ?. and skip a null source.
				agbConsent = new System.Threading.Tasks.TaskCompletionSource<bool>();
				adb.Show();

				if (MainActivity.SpeachOn)
				{
					Common.TextToSpeechImplementation tt = new Common.TextToSpeechImplementation();
					tt.Speak(Android.App.Application.Context, "Sie werden jetzt zu einem Angebot von Wheelmap.org weitergeleitet und müssen der Datenschutzrichtlinie von Wheel Map zustimmen, um Wheel Map nutzen zu können.");
				}
				// On refusal, the method returns here and the WebView is never configured;
				// AGB_False swaps the fragments instead.
				if (!await agbConsent.Task) { return; }
			}

			var webView = View.FindViewById<WebView>(Resource.Id.web_view);
			CookieManager.Instance.SetAcceptCookie(true);
			webView.Settings.SetGeolocationEnabled(true);
			webView.Settings.JavaScriptEnabled = true;
			webView.Settings.AllowContentAccess = true;
			webView.Settings.CacheMode = CacheModes.Normal;
			webView.Settings.DisplayZoomControls = true;
			webView.SetWebViewClient(new WheelMapWebViewClient());
			webView.SetWebChromeClient(new WheelMapWebChromeClient());
			webView.Settings.UseWideViewPort = true;
			try
			{
				bool AllowFineLocation = false;
				var SLocation = await _Util.Vretrieveset("AllowFineLocation");
				if (SLocation != null)
				{
					// Any value that contains the character 1, such as "1", enables location use.
					if (SLocation.Contains("1"))
					{
						AllowFineLocation = true;
					}
				}

				if (AllowFineLocation)
				{
					string lat = "";
					string lon = "";
					try
					{
						fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(Android.App.Application.Context);
						Android.Locations.Location location1 = await fusedLocationProviderClient.GetLastLocationAsync();
						lat = location1.Latitude.ToString();
						lon = location1.Longitude.ToString();
						// The coordinate is formatted with the current culture, so a value like
						// "48,137" becomes "48.137" before it goes into the URL query.
						lat = lat.Replace(",", ".");
						lon = lon.Replace(",", ".");
					}
					catch
					{
						// Any exception in the location lookup falls back to stored coordinates.
						// If the latitude key is missing, both values stay empty and the URL is
						// built with empty lat and lon.
						var iLat = await _Util.Vretrieveset("StoreLalitude");
						var iLong = await _Util.Vretrieveset("StoreLongitude");
						if (iLat != null)
						{
							lat = iLat.ToString();
							lon = iLong.ToString();
							lat = lat.Replace(",", ".");
							lon = lon.Replace(",", ".");
						}
					}
					webView.LoadUrl("https://wheelmap.org/search?accessibility=yes&toilet=yes&lat=" + lat + "&lon=" + lon);
				}
				else
				{
					webView.LoadUrl("https://wheelmap.org/map#/");
				}


				webView.Settings.JavaScriptEnabled = true;
				webView.Settings.BuiltInZoomControls = true;
				webView.Settings.SetSupportZoom(true);
				webView.Settings.AllowContentAccess = true;
				webView.Settings.SetAppCacheEnabled(true);
				webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
				webView.ScrollbarFadingEnabled = false;
				webView.Visibility = ViewStates.Visible;
			}
			catch
			{
				// Any failure in reading settings, getting the location or loading the page hides
				// the WebView; without this catch, the exception would escape an async void
				// method.
				webView.Visibility = ViewStates.Invisible;
			}
		}

		private async void AGB_True(object sender, Android.Content.DialogClickEventArgs e) // Click auf AGB akzeptiert
		{
			// TrySetResult does nothing after the first completion. The consent is saved after the
			// waiting setup has already been released.
			agbConsent?.TrySetResult(true);
			utilitys _utils = new utilitys();
			await _utils.Vsaveset("WheelAGB", "1");
		}
		private async void AGB_False(object sender, Android.Content.DialogClickEventArgs e) // Click auf AGB abgelehnt
		{
			agbConsent?.TrySetResult(false);
			await System.Threading.Tasks.Task.Delay(100);
			// The start page is attached and shown again; this fragment itself is not hidden or
			// removed here.
			var trans1 = FragmentManager.BeginTransaction();
			trans1.Attach(MainActivity.Xstartpage);
			trans1.Show(MainActivity.Xstartpage);
			trans1.Commit();
		}
	}
}
