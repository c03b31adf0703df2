// Stand-in of Android.Provider.ContactsContract: the stand-in phone has no contacts.
namespace Android.Provider
{
    public static class ContactsContract
    {
    }
}
