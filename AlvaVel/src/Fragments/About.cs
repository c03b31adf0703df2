/*
 * Drives an About screen that shows the app version, the stored device and client IDs, and a
 * privacy link, opens a help feed in an RSSView, and links or unlinks the device with an Amazon
 * account. Setup in OnActivityCreated runs only once the static UserCall flag has been raised, and
 * it reads stored settings through utilitys.Vretrieveset. Link state lives in the stored settings
 * "aws" and "awsemail", and the static aws button's caption follows it. Activating runs an OAuth2
 * sign-in whose CompletedAuth handler reads the token and profile, then posts the encrypted email
 * and device ID with OPS=Add. Deactivating posts the same encrypted pair with OPS=Del.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Amazon.Identity.Auth.Device.Authorization.Api;
using Com.Amazon.Identity.Auth.Device;
using Com.Amazon.Identity.Auth.Device.Shared;
using AlvaVel.Common;
using AlvaVel.Helpers;
using System;
using AndroidX.Fragment.App;
using Java.Util;
using System.Net.Http;
using Xamarin.Auth;
using System.Globalization;
using System.IO;
using System.Net;
using AndroidX.AppCompat.App;

namespace AlvaVel.Fragments
{
	public class About : AndroidX.Fragment.App.Fragment, IAPIListener
	{
		private RSSView XHelpPage;
		private TextView dsr, ver, dID, cID;
		private Button BHelp;
		/// <summary>
		/// Static so the dialog and auth handlers, and SetToggle, can change the caption through
		/// the class; it refers to the button found by the latest setup.
		/// </summary>
		private static Button v_aws;
		public static Button aws { get => v_aws; set => v_aws = value; }
		/// <summary>
		/// True from Help_Click until OnHiddenChanged removes the help page.
		/// </summary>
		private bool HelpStart = false;
		HttpClient httpClient;
		AmazonAuthorizationManager manager;
		string CryptoKey = "YOUR_CRYPTO_KEY";
		/// <summary>
		/// One-shot gate: OnActivityCreated runs its setup only when this is true and resets it, so
		/// each raise gives exactly one setup.
		/// </summary>
		private static bool v_UserCall;
		public static bool UserCall { get => v_UserCall; set => v_UserCall = value; }

		public override void OnHiddenChanged(bool hidden)
		{
			base.OnHiddenChanged(hidden);
            // The flag is cleared before the transaction, so only the first hide or show after
            // opening help detaches the page.
            if (HelpStart)
			{
				HelpStart = false;
				var trans1 = FragmentManager.BeginTransaction();
				trans1.Detach(XHelpPage);
				trans1.Hide(XHelpPage);
				// Commit throws once the host has saved its state, so the code falls back to
				// CommitAllowingStateLoss; if that also fails, the help page stays attached.
				try
				{
					trans1.Commit();
				}
				catch
				{
                    try
					{
						trans1.CommitAllowingStateLoss();
					}
					catch
					{
					}
				}

			}
		}
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}

		public static About NewInstance()
		{
			var frag1 = new About { Arguments = new Bundle() };
			return frag1;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			// Inflated without a parent, so layout parameters from the container are not applied
			// to the root view.
			return inflater.Inflate(Resource.Layout.about, null);
		}
		public override async void OnActivityCreated(Bundle savedInstancesState)
		{

			base.OnActivityCreated(savedInstancesState);
            // Without the flag, no views are looked up and no click handlers are attached.
            if (!(UserCall)) { return; }
			UserCall = false;

			var res = Resources;

			dsr = View.FindViewById<TextView>(Resource.Id.Datenschutz);
			ver = View.FindViewById<TextView>(Resource.Id.Version);
			dID = View.FindViewById<TextView>(Resource.Id.DeviceID);
			cID = View.FindViewById<TextView>(Resource.Id.ClientID);

			BHelp = View.FindViewById<Button>(Resource.Id.BHelpSite);
			aws = View.FindViewById<Button>(Resource.Id.Amazon);

			utilitys _utils = new utilitys();
			string deviceIDText = VariablenPublic.DeviceHardwareID;
			string FileID = "";
			// Each stored value replaces its default only when present: the registration ID is
			// written into the shared VariablenPublic, the device ID falls back to
			// DeviceHardwareID, and the file message ID falls back to an empty string.
			var CRegID = await _utils.Vretrieveset("ClientRegistrationID");
			if (CRegID != null)
			{
				VariablenPublic.ClientRegistrationID = CRegID.ToString();
			}
			var DevID = await _utils.Vretrieveset("DeviceID");
			if (DevID != null)
			{
				deviceIDText = DevID.ToString();
			}
			var FileMsgID = await _utils.Vretrieveset("FileMessageID");
			if (FileMsgID != null)
			{
				FileID = FileMsgID.ToString();
			}

			ver.Text = res.GetString(Resource.String.Version) + " " + VariablenPublic.AppVersion;
			dID.Text = res.GetString(Resource.String.DeviceID) + " " + deviceIDText;
			// For example, registration ID "abc" and file ID "7" display as the ClientID label
			// followed by " abc--7".
			cID.Text = res.GetString(Resource.String.ClientID) + " " + VariablenPublic.ClientRegistrationID + "--" + FileID;

			// The FromHtml overload that takes options exists from API 24 (N); older devices use
			// the single-argument form.
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.N)
			{
				dsr.TextFormatted = Android.Text.Html.FromHtml("<a href=\"http://privacy.portal.example/\">Datenschutzrichtlinie</a>", Android.Text.FromHtmlOptions.ModeLegacy);
			}
			else
			{
				dsr.TextFormatted = Android.Text.Html.FromHtml("<a href=\"http://privacy.portal.example/\">Datenschutzrichtlinie</a>");
			}
			// Without LinkMovementMethod, taps on the link in the formatted text would not open
			// it.
			dsr.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
			BHelp.Click += Help_Click;
			aws.Click += AmazonDB;

			// SetToggle is async void, so the caption may change after this method has returned.
			SetToggle();

			// Any ADMLicense value that contains a "1" anywhere lets a tap on the client ID reset
			// the file message ID.
			if (VariablenPublic.ADMLicense.Contains("1"))
			{
				cID.Click += ResetMSGID;
			}
		}

		/// <summary>
		/// Only the stored value changes to "0"; the displayed client ID text keeps the old number
		/// until the next setup.
		/// </summary>
		private async void ResetMSGID(object sender, EventArgs e)
		{
			utilitys _utils = new utilitys();
			await _utils.Vsaveset("FileMessageID", "0");
		}
		/// <summary>
		/// A missing "aws" setting counts as unlinked, and any value containing "1" counts as
		/// linked; the caption then offers the opposite action (Amazondea when linked, Amazonact
		/// otherwise).
		/// </summary>
		public async void SetToggle()
		{
			utilitys _utils = new utilitys();
			var res = Resources;
			bool BTNAWS = false;

			var awsStatus = await _utils.Vretrieveset("aws");
			if (awsStatus != null)
			{
				if (awsStatus.Contains("1"))
				{
					BTNAWS = true;
				}
			}
			if (BTNAWS)
			{
				AlvaVel.Fragments.About.aws.Text = res.GetString(Resource.String.Amazondea);
			}
			else
			{
				AlvaVel.Fragments.About.aws.Text = res.GetString(Resource.String.Amazonact);
			}
			AlvaVel.Fragments.About.aws.Enabled = true;
		}

		/// <summary>
		/// Speaks a notice when speech is on, puts the help feed URL in the shared WebURL, and
		/// raises RSSView's static UserCall flag before creating the page.
		/// </summary>
		private void Help_Click(object sender, EventArgs e)
		{
			var res = Resources;
			if (MainActivity.SpeachOn)
			{
				Common.TextToSpeechImplementation tt = new Common.TextToSpeechImplementation();
				tt.Speak(Context, res.GetString(Resource.String.HAkt));
			}
			Common.VariablenPublic.WebURL = "https://help.portal.example/feeds/posts/default?alt=rss";

			XHelpPage = new AlvaVel.Fragments.RSSView();
			HelpStart = true;
			AlvaVel.Fragments.RSSView.UserCall = true;
			var trans = FragmentManager.BeginTransaction();
			// Added into Main_Content and hidden, then shown in the same transaction; HelpStart
			// lets OnHiddenChanged detach it later.
			trans.Add(Resource.Id.Main_Content, XHelpPage).Hide(XHelpPage);
			trans.Show(XHelpPage);
			trans.Commit();
		}
		/// <summary>
		/// Re-reads the stored status instead of trusting the caption. When unlinked, Weiter starts
		/// the sign-in; when linked, Weiter deletes the link on the server and the neutral button
		/// clears it only locally. Cancel does nothing in both. The dialogs cannot be dismissed
		/// without a button.
		/// </summary>
		private async void AmazonDB(object sender, EventArgs e)
		{
			bool BTNAWS = false;
			utilitys _utils = new utilitys();
			var awsStatus = await _utils.Vretrieveset("aws");
			if (awsStatus != null)
			{
				if (awsStatus.Contains("1"))
				{
					BTNAWS = true;
				}
			}

			string Hinweis = "";
			string titel = "";
			string button1 = "";
			string button2 = "";
			var res = Activity.Resources;

			if (!BTNAWS)
			{
				titel = res.GetString(Resource.String.AmazonInfoDialog);
				Hinweis = res.GetString(Resource.String.AWSActivateInfo);
				button1 = res.GetString(Resource.String.Abbrechen);
				new AlertDialog.Builder(Activity).SetPositiveButton(res.GetString(Resource.String.Weiter), InformationsDialogAWS_True).SetNegativeButton(button1, InformationsDialogAWS_False).SetMessage(Hinweis).SetTitle(titel).SetCancelable(false).Show();
			}
			else
			{
				titel = res.GetString(Resource.String.AmazonInfoDialog);
				Hinweis = res.GetString(Resource.String.AWSDeActivInfo);
				button1 = res.GetString(Resource.String.AWSNewRegister);
				button2 = res.GetString(Resource.String.Abbrechen);

				var awsemailAdress = await _utils.Vretrieveset("awsemail");
				if (awsemailAdress != null) { string emailadress = awsemailAdress.ToString(); }

				new AlertDialog.Builder(Activity).SetPositiveButton(res.GetString(Resource.String.Weiter), InformationsDialogAWS_TrueInfo)
					.SetNegativeButton(button2, InformationsDialogAWS_FalseInfo)
					.SetNeutralButton(button1, InformationsDialogAWS_Register)
					.SetMessage(Hinweis).SetTitle(res.GetString(Resource.String.AmazonInfoDialog)).SetCancelable(false).Show();
			}
		}
		/// <summary>
		/// Builds a Xamarin.Auth OAuth2Authenticator with client ID, scope, authorize and redirect
		/// URIs and asks for response_type=code. The first initial URL becomes AccessTokenUrl, and
		/// the URL computed after that change is handed to WebPageToast with the AmazonAuth flag.
		/// Reordering these steps changes the URL that is passed on.
		/// </summary>
		private async void InformationsDialogAWS_True(object sender, DialogClickEventArgs e) // Click auf Weiter
		{
			string id = "YOUR_AMAZON_CLIENT_ID";
			string scope = "profile";
			Uri authorizeUri = new Uri("https://www.amazon.com/ap/oa");
			Uri accessTokenUrl = new Uri("https://api.amazon.com/user/profile");
			Uri redirectOuri = new Uri("https://www.portal.example/");

			var Authenticator = new OAuth2Authenticator(id, scope, authorizeUri, redirectOuri, null, false);

			Authenticator.Completed += CompletedAuth;
			Authenticator.Title = "Linking to Amazon";
			Authenticator.AllowCancel = true;

			var getAccount = Authenticator.GetAccountResult;
			var RequestParas = Authenticator.RequestParameters.Values;
			// Added before either initial URL is requested.
			Authenticator.RequestParameters.Add("response_type", "code");

			Uri initiUrl = await Authenticator.GetInitialUrlAsync(null);
			Authenticator.AccessTokenUrl = initiUrl;

			Uri initiUrl1 = await Authenticator.GetInitialUrlAsync(null);

			Authenticator.IsLoadableRedirectUri = true;

			var authIntent = Authenticator.GetUI(Android.App.Application.Context);
			var webintent = new Intent(Android.App.Application.Context, typeof(WebPageToast));
			// ClearTop brings an existing WebPageToast to the top instead of stacking another
			// instance.
			webintent.AddFlags(ActivityFlags.ClearTop);
			webintent.PutExtra("ToastURL", initiUrl1.ToString());
			webintent.PutExtra("AmazonAuth", "true");
            StartActivity(webintent);

			Authenticator.Completed += CompletedAuth;

			var intent = (Intent)authIntent;
		}

		private void InformationsDialogAWS_False(object sender, DialogClickEventArgs e)
		{
		}
		/// <summary>
		/// Reads the device ID and stored email, using an empty string for either one if it is
		/// missing, and encrypts both with the email as password, matching the pair CompletedAuth
		/// sent with OPS=Add.
		/// </summary>
		private async void InformationsDialogAWS_TrueInfo(object sender, DialogClickEventArgs e)
		{
			utilitys _utils = new utilitys();
			string DeviceID = "";
			var DevID = await _utils.Vretrieveset("DeviceID");
			if (DevID != null)
			{
				DeviceID = DevID.ToString();
			}
			string AmazonEMail = "";
			var AMAIL = await _utils.Vretrieveset("awsemail");
			if (AMAIL != null)
			{
				AmazonEMail = AMAIL.ToString();
			}

			string CryptAWS = await Encrypt(AmazonEMail, AmazonEMail);
			string MsgCrypt = await Encrypt(DeviceID, AmazonEMail);
			try
			{
				string URLString = "https://www.portal.example/AppSender/AmazonWrite.aspx";
				URLString = URLString + "?AWSID=" + CryptAWS + "&DeviceID=" + MsgCrypt + "&OPS=Del";

				HttpClient _httpClient = new HttpClient();
				_httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
				string sLoginPasswort = string.Format("{0}:{1}", "YOUR_API_USER", "YOUR_API_PASSWORD");
				string sBase64LoginPasswort = System.Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(sLoginPasswort));
				_httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", sBase64LoginPasswort);
				// The body is a fixed string; all data travels in the query string.
				var content = new StringContent("WebPush", System.Text.Encoding.UTF8);
				HttpResponseMessage response = await _httpClient.PostAsync(URLString, content);

				// EnsureSuccessStatusCode throws on a non-2xx status. The response text includes
				// the reason phrase, so a 200 with reason "OK" clears the link, while a 2xx
				// without Ok/OK keeps it at "1".
				if (response.EnsureSuccessStatusCode().ToString().Contains("Ok") || response.EnsureSuccessStatusCode().ToString().Contains("OK"))
				{
					await _utils.Vsaveset("aws", "0");
					await _utils.Vsaveset("awsemail", "");
					AlvaVel.Fragments.About.aws.Text = "Alexa Skill aktivieren";
					return;
				}
				await _utils.Vsaveset("aws", "1");
				AlvaVel.Fragments.About.aws.Text = "Alexa Skill deaktivieren";
			}
			catch (HttpRequestException ex)
			{
				await _utils.Vsaveset("aws", "1");
				AlvaVel.Fragments.About.aws.Text = "Alexa Skill deaktivieren";
			}
			catch (Exception ex)
			{
			}
		}
		private void InformationsDialogAWS_FalseInfo(object sender, DialogClickEventArgs e)
		{
		}
		/// <summary>
		/// Clears the link only on the device, with no server call, so the next tap starts
		/// activation again.
		/// </summary>
		private async void InformationsDialogAWS_Register(object sender, DialogClickEventArgs e)
		{
			utilitys _utils = new utilitys();
			await _utils.Vsaveset("aws", "0");
			await _utils.Vsaveset("awsemail", "");
			About.aws.Text = "Alexa Skill aktivieren";
		}

		/// <summary>
		/// Any failure in parsing or in the requests below lands in the outer catch and ends
		/// without changing stored state.
		/// </summary>
		private async void CompletedAuth(object sender, AuthenticatorCompletedEventArgs e)
		{
			try
			{
				if (e.IsAuthenticated)
				{
					// Expects at least six '&'-separated key=value parts in this fixed order and
					// keeps the text after '='; for example "x=1&access_token=T&…" yields
					// access_token "T".
					string[] datapure = e.Account.ToString().Split(new Char[] { '&' });
					string tm = datapure[0]; string access_token = datapure[1]; string token_type = datapure[2];
					string expires_in = datapure[3]; string refresh_in = datapure[4]; string scope = datapure[5];
					datapure = tm.Split(new Char[] { '=' }); string tmstring = datapure[1];
					datapure = access_token.Split(new Char[] { '=' }); access_token = datapure[1];
					datapure = token_type.Split(new Char[] { '=' }); token_type = datapure[1];
					datapure = expires_in.Split(new Char[] { '=' }); expires_in = datapure[1];
					datapure = refresh_in.Split(new Char[] { '=' }); refresh_in = datapure[1];
					datapure = scope.Split(new Char[] { '=' }); scope = datapure[1];


					// Users Profil infos ermitelln;
					httpClient = new HttpClient();
					HttpResponseMessage response = await httpClient.GetAsync("https://api.amazon.com/auth/o2/tokeninfo?" + "access_token=" + access_token);
					// Throws on an error status, which ends the handler through the outer catch.
					response.EnsureSuccessStatusCode();

					string userStr = await response.Content.ReadAsStringAsync();

					// Takes the second comma part and the text between its first pair of quotes
					// after ':'; for {"a":"b","c":"d"} the part is "c":"d"} and the result is d.
					datapure = userStr.Split(new Char[] { ',' }); datapure = datapure[1].Split(new Char[] { ':' }); string exp_in = datapure[1].Split(new Char[] { '"' })[1];

					// Users Name und Email
					WebRequest wrGETURL = WebRequest.Create("https://api.amazon.com/user/profile" + "?access_token=" + access_token);
					wrGETURL.Headers.Add(System.Net.HttpRequestHeader.Authorization, string.Format(CultureInfo.InvariantCulture, "Bearer {0}", access_token));
					wrGETURL.PreAuthenticate = true;

					StreamReader objReader = new StreamReader((await wrGETURL.GetResponseAsync()).GetResponseStream());
					string linesfromsite = await objReader.ReadToEndAsync();
					datapure = linesfromsite.Split(new Char[] { ',' });
					bool EmailExist = false;
					int idEmail = 0;
					int idx = 0;
					// When several parts contain "email", the last one wins.
					foreach (string xs in datapure)
					{
						if (xs.Contains("email"))
						{
							EmailExist = true;
							idEmail = idx;
						}
						idx += 1;
					}
					if (EmailExist)
					{
						int Error_Status = 0;

						// Takes the text after the first ':' and strips quotes, braces and spaces;
						// for example, "email":"v"} becomes v.
						datapure = datapure[idEmail].Split(new Char[] { ':' });
						string AmazonEMail = datapure[1];
						AmazonEMail = AmazonEMail.Replace('"', ' ');
						AmazonEMail = AmazonEMail.Replace("}", "");
						AmazonEMail = AmazonEMail.Replace(" ", "");

						utilitys _utils = new utilitys();
						string DeviceID = "";
						var DevID = await _utils.Vretrieveset("DeviceID");
						if (DevID != null)
						{
							DeviceID = DevID.ToString();
						}

						// Same key scheme as InformationsDialogAWS_TrueInfo, so a later OPS=Del
						// request sends the same values.
						string CryptAWS = await Encrypt(AmazonEMail, AmazonEMail);
						string MsgCrypt = await Encrypt(DeviceID, AmazonEMail);

						try
						{
							string URLString = "https://www.portal.example/AppSender/AmazonWrite.aspx";
							// Unlike the delete request, Add also sends the plain email as BetaID.
							URLString = URLString + "?AWSID=" + CryptAWS + "&DeviceID=" + MsgCrypt + "&OPS=Add" + "&BetaID=" + AmazonEMail;

							HttpClient _httpClient = new HttpClient();
							_httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
							string sLoginPasswort = string.Format("{0}:{1}", "YOUR_API_USER", "YOUR_API_PASSWORD");
							string sBase64LoginPasswort = System.Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(sLoginPasswort));
							_httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", sBase64LoginPasswort);
							var content = new StringContent("WebPush", System.Text.Encoding.UTF8);
							HttpResponseMessage response1 = await _httpClient.PostAsync(URLString, content);

							// A response whose text contains Ok/OK stores the link and email. A
							// 2xx response without Ok/OK stores "0". An HttpRequestException
							// stores "0" through Error_Status, and other exceptions change
							// nothing.
							if (response1.EnsureSuccessStatusCode().ToString().Contains("Ok") || response1.EnsureSuccessStatusCode().ToString().Contains("OK"))
							{
								await _utils.Vsaveset("aws", "1");
								await _utils.Vsaveset("awsemail", AmazonEMail);
								AlvaVel.Fragments.About.aws.Text = "Alexa Skill deaktivieren";
								return;
							}

							await _utils.Vsaveset("aws", "0");
							AlvaVel.Fragments.About.aws.Text = "Alexa Skill aktivieren";
						}
						catch (HttpRequestException ex)
						{
							Error_Status = 1;
						}
						catch (Exception ex)
						{
						}


						if (Error_Status == 1)
						{
							await _utils.Vsaveset("aws", "0");
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The key is CryptoKey followed by the password. The key is encrypted with itself to give
		/// s2, and the message is encrypted twice with s2. The one-millisecond delay only gives the
		/// method an await; the result comes from the synchronous Crypto calls.
		/// </summary>
		public async System.Threading.Tasks.Task<string> Encrypt(string Message, string EMPassword)
		{
			string secretkey = CryptoKey + EMPassword;
			string s2 = Crypto.Encrypt(secretkey, secretkey);
			string EncryptMSG = Crypto.Encrypt(Message, s2);
			EncryptMSG = Crypto.Encrypt(EncryptMSG, s2);
			await System.Threading.Tasks.Task.Delay(1);
			return EncryptMSG;
		}

		public void OnError(AuthError p0)
		{
		}

		public void OnSuccess(Bundle p0)
		{
			var token = p0.GetString(AuthzConstants.BUNDLE_KEY.Token.Val);
		}
	}
}
