// Stand-in of Android.Widget's adapters: IAdapter, BaseAdapter, ArrayAdapter(<T>): they
// hold the items a list shows and build each row's view (GetView) when the list asks for it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public event EventHandler DataSetChanged;

        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public class ArrayAdapter : BaseAdapter
    {
        protected readonly List<object> items;
        protected readonly Context context;

        public ArrayAdapter(Context context, int resource, System.Collections.IEnumerable objects)
        {
            this.context = context;
            Resource = resource;
            items = objects == null ? new List<object>() : objects.Cast<object>().ToList();
        }

        public int Resource { get; }
        public int DropDownViewResource { get; private set; }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
            => new ArrayAdapter(context, textViewResId, StandIn.UiResources.StringArray?.Invoke(context, textArrayResId) ?? new string[0]);

        public void SetDropDownViewResource(int resource) { DropDownViewResource = resource; }

        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => StandIn.JavaValue.Wrap(items[position]);
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var tv = convertView as TextView ?? new TextView(context);
            tv.Text = items[position]?.ToString() ?? "";
            return tv;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, objects) { }
    }
}

namespace StandIn
{
    /// <summary>A plain .NET value carried as a Java object (what an adapter's GetItem hands out).</summary>
    public class JavaValue : Java.Lang.Object
    {
        JavaValue(object value) { Value = value; }

        public object Value { get; }

        public static Java.Lang.Object Wrap(object value) => value as Java.Lang.Object ?? (value == null ? null : new JavaValue(value));

        public override string ToString() => Value.ToString();
    }
}
