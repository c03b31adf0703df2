using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms;
using Java.Net;
using Android.Runtime;

namespace AlvaVel
{
    public class MainToastLocalSender
    {
        //TOAST
        Bitmap myBitmap;    //BITMAP FOR TOAST PICTURE

        public async Task<Bitmap> GetPicandConvert(String ToastPictureURL)   //Loads the toast picture from the web
        {
            //WEP PICTURE TO ANDROID BITMAP
            await Task.Run(async () =>  //Move the task off the main thread
            {
                // A malformed address or failed connection throws here, and the awaited Task.Run
                // passes it to the caller.
                var uri = new URL(ToastPictureURL);
                var imgStream = uri.OpenConnection().InputStream;

                // DecodeStream returns null for data it cannot decode, so callers may receive null
                // instead of an exception.
                myBitmap = BitmapFactory.DecodeStream(imgStream);
            });
            await Task.Delay(100);
            return myBitmap;    //WEP PICTURE AS BITMAP RETURN
        }
   } 
}
