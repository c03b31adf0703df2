/*
 * Downloads an image from a URL on a thread-pool thread and returns it as an Android Bitmap, also
 * kept in myBitmap.
 */
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using System;

namespace AlvaVel
{
    public class ToastLocalSender : AndroidX.Fragment.App.Fragment
    {

        Bitmap myBitmap;

        public async System.Threading.Tasks.Task<Bitmap>     GetPicandConvert(string ToastPictureURL)

        {
            
            await System.Threading.Tasks.Task.Run(async () =>
            {
                var url = new Java.Net.URL(ToastPictureURL);
                var connection = url.OpenConnection();
                var stream = connection.InputStream;
                 // BitmapFactory returns null when the stream cannot be decoded, and that null is
                 // what gets returned.
                 myBitmap = BitmapFactory.DecodeStream(stream);


                return;
            });
            await System.Threading.Tasks.Task.Delay(100);
            return myBitmap;
    }




    }
}
