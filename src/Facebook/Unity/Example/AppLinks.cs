/*
 * Example menu that requests the app link and, on mobile only, also offers to fetch deferred app
 * link data.
 */
namespace Facebook.Unity.Example
{
    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Get App Link"))
            {
                FB.GetAppLink(HandleResult);
            }

            if (Constants.IsMobile && Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(HandleResult);
            }
        }
    }
}
