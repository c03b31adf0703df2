/*
 * Starts the Play services SMS Retriever and registers callbacks for whether starting succeeded.
 */
using System;
using Android.App;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.Gms.Tasks;
using Android.Runtime;
using Android.Widget;
using SmsRetApi.Services;

namespace AlvaVel
{
    public class ListenToSms : IListenToSmsRetriever
    {
        public void ListenToSmsRetriever()
        {

            // The task reports only whether listening started, not any received message.
            Task task = SmsRetriever.GetClient(Application.Context).StartSmsRetriever();
            task.AddOnSuccessListener(new SuccessListener());
            task.AddOnFailureListener(new FailureListener());

        }

        /// <summary>
        /// Deriving from Java.Lang.Object lets these listeners be passed to the Java task API.
        /// </summary>
        class SuccessListener : Java.Lang.Object, IOnSuccessListener
        {
            public void OnSuccess(Java.Lang.Object result)
            {

            }
        }

        class FailureListener : Java.Lang.Object, IOnFailureListener
        {
            public void OnFailure(Java.Lang.Exception e)
            {

            }
        }
    }
}
