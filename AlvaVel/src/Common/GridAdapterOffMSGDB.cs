/*
 * Binds a list of MessageDB rows to grid cells and shows each row's Date and Message in the
 * message_list_itemii layout. The constructor keeps the list by reference, and Count and GetView
 * read it on every call.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;

using Android.Graphics;
using Android.Media;

using Android.Views;
using Android.Widget;
using Java.Lang;
using SQLite;
using String = System.String;


namespace AlvaVel.Common
{
    public class GridAdapterOffMSGDB : BaseAdapter
    {
        private Context context;
        private List<MessageDB> messageDB;
        private AdminMessageView MessageDBView;
        private bool SpeachOn = false;
        private List<GridAdapterOffMSGDB> messageDBcontent = new List<GridAdapterOffMSGDB>();

        public GridAdapterOffMSGDB(Context c, List<MessageDB> messageDB)
        {
            this.messageDB = messageDB;
            this.context = c;
        }


        public override int Count
        {
            get { return this.messageDB.Count; }
        }

        /// <summary>
        /// Every row reports item id 0, and GetItem returns 0, so row data is reached only by
        /// position through messageDB.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }




        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            var resources = Application.Context.Resources;
            // The inflater is static: the first context to reach this line creates it, and every
            // adapter instance then shares it.
            if (inflater == null)
                inflater = (LayoutInflater)this.context.GetSystemService(Context.LayoutInflaterService);

            // A recycled convertView is reused as it is, and only a null one is inflated;
            // attachToRoot is false because the grid attaches the view itself.
            if (convertView == null)
                convertView = inflater.Inflate(Resource.Layout.message_list_itemii, parent, false);

            var Date = convertView.FindViewById<TextView>(Resource.Id.lblDateT);
            var Message = convertView.FindViewById<TextView>(Resource.Id.lbl3);

           
            // A row with a null Date or Message throws NullReferenceException here.
            Date.Text = messageDB[position].Date.ToString();


            Message.Text = messageDB[position].Message.ToString();
            


            

            return convertView;
        }



        public override Java.Lang.Object GetItem(int position)
        {
            return 0;
        }



        static LayoutInflater inflater = null;
        static readonly object _syncLock = new object();



    }


}
