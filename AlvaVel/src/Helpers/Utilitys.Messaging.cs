using AlvaVel.Common;
using System;
using SmsRetApi.Models;

namespace AlvaVel.Helpers
{
    public static class Utilitys
    {
        /// <summary>
        /// Messages are keyed by the Events name and by TArgs, so Subscribe and Notify must use the
        /// same TArgs or nothing is delivered.
        /// </summary>
        public static void Subscribe<TArgs>(this object subscriber, Events eventSubscribed, Action<TArgs> callBack)
        {
            Xamarin.Forms.MessagingCenter.Subscribe<object, TArgs>(subscriber, eventSubscribed.ToString(), (e, a) => callBack(a), null);
        }

        public static void Notify<TArgs>(Events eventNotified, TArgs argument)
        {
          
            Xamarin.Forms.MessagingCenter.Send<object, TArgs>(_conversation, eventNotified.ToString(), argument);


        }
        static readonly object _conversation = new object();


    }
}
