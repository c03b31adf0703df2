// Stand-in of Android.App.Activity: created and driven by the phone (StandIn.Phone.StartActivity);
// a result set before Finish goes back to the activity that asked for it.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public partial class Activity : ContextWrapper
    {
        internal Activity Caller;
        internal int RequestCode = -1;
        Result resultCode = Result.Canceled;
        Intent resultData;

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityReenter(int resultCode, Intent data) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

        internal void Create() => OnCreate(null);
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Destroy() => OnDestroy();
        internal void OnActivityResultFromPhone(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal void DeliverResult() => Caller?.OnActivityResult(RequestCode, resultCode, resultData);

        public Application Application => (Application)Android.App.Application.Context;

        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        public void FinishAndRemoveTask() => Finish();

        public void RunOnUiThread(System.Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper) action();
            else Looper.MainLooper.Post(action);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => StandIn.Phone.StartActivity(intent, this, requestCode);

        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            StandIn.Phone.FinishActivity(this);
        }
    }
}
