// Stand-in of Android.Views.IMenu, IMenuItem and MenuInflater: a menu keeps its items in order;
// the phone selects an item by calling the owner's handler (OnOptionsItemSelected, NavigationItemSelected).
using System.Collections.Generic;
using System.Linq;

namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        string TitleFormatted { get; }
        bool IsChecked { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetChecked(bool isChecked);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetIcon(int iconRes);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem Add(string title);
        void RemoveItem(int id);
        void Clear();
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Android.Content.Context context;

        public MenuInflater(Android.Content.Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu) => StandIn.UiResources.Menu?.Invoke(context, menuRes, menu);
    }
}

namespace StandIn
{
    using Android.Views;

    /// <summary>The stand-in phone's menu (options menu, navigation menu).</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public IReadOnlyList<MenuItem> Items => items;

        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, title);
            items.Add(item);
            return item;
        }

        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public void Clear() => items.Clear();
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int groupId, int itemId, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            TitleFormatted = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public string TitleFormatted { get; private set; }
        public bool IsChecked { get; private set; }
        public bool IsCheckable { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public int IconRes { get; private set; }

        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetIcon(int iconRes) { IconRes = iconRes; return this; }
        public override string ToString() => TitleFormatted;
    }
}
