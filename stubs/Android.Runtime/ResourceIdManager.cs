// Stand-in for Xamarin.Android's Android.Runtime (not served by any registry): only the
// ResourceIdManager that the generated Droid resource tables call from their static constructors.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // On a phone this copies the app's resource ids into the library tables; here the ids in
        // the generated tables are the final ones, so there is nothing to copy.
        public static void UpdateIdValues()
        {
        }
    }
}
