// Stand-in of Xamarin.Auth's OAuth2Authenticator: builds the authorize URL as the library does;
// there is no sign-in server here, so the sign-in UI completes at once as not authenticated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public class Account
    {
        public Account() : this(null, new Dictionary<string, string>())
        {
        }

        public Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; }

        /// <summary>The properties as a query string (key=value&amp;...), as Account.Serialize gives them.</summary>
        public override string ToString() => string.Join("&", Properties.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated => Account != null;

        public Account Account { get; }
    }

    public class OAuth2Authenticator
    {
        readonly string clientId;
        readonly string scope;
        readonly Uri authorizeUrl;
        readonly Uri redirectUrl;
        readonly string state = Guid.NewGuid().ToString("N").Substring(0, 16);

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            this.clientId = clientId;
            this.scope = scope;
            this.authorizeUrl = authorizeUrl;
            this.redirectUrl = redirectUrl;
            IsUsingNativeUI = isUsingNativeUI;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public string Title { get; set; }

        public bool AllowCancel { get; set; } = true;

        public bool IsUsingNativeUI { get; }

        public bool IsLoadableRedirectUri { get; set; }

        public Uri AccessTokenUrl { get; set; }

        public Dictionary<string, string> RequestParameters { get; } = new Dictionary<string, string>();

        /// <summary>The account the sign-in gave, or null (none ever here).</summary>
        public Account GetAccountResult { get; private set; }

        public Task<Uri> GetInitialUrlAsync(Dictionary<string, string> customQueryParameters = null)
        {
            var query = new Dictionary<string, string>
            {
                { "client_id", clientId },
                { "redirect_uri", redirectUrl?.AbsoluteUri },
                { "response_type", AccessTokenUrl == null ? "token" : "code" },
                { "scope", scope },
                { "state", state },
            };
            foreach (var p in RequestParameters.Concat(customQueryParameters ?? new Dictionary<string, string>()))
                query[p.Key] = p.Value;
            var text = string.Join("&", query.Where(p => p.Value != null).Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            var builder = new UriBuilder(authorizeUrl) { Query = text };
            return Task.FromResult(builder.Uri);
        }

        /// <summary>The sign-in screen's intent. No server answers here: the sign-in is refused
        /// (Completed with no account is posted).</summary>
        public Intent GetUI(Context context)
        {
            StandIn.Phone.Post(() => Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null)));
            return new Intent("android.intent.action.VIEW");
        }
    }
}
