// Stand-in of PCLStorage's FileAccess (the app imports it; nothing else of PCLStorage is used).
namespace PCLStorage
{
    public enum FileAccess
    {
    }
}
