// Stand-in of Android.App.Service (to be merged by the integrator): the base of the app's services.
namespace Android.App
{
    public class Service : Android.Content.ContextWrapper
    {
    }
}
