// Stand-in of Android.Views.IMenu and IMenuItem: a menu keeps its items in order;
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
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }
}

namespace StandIn
{
    using Android.Views;

    /// <summary>The stand-in phone's menu (options menu, navigation menu).</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, title);
            items.Add(item);
            return item;
        }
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

        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        public override string ToString() => TitleFormatted;
    }
}
