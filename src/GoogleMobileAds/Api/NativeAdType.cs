/*
 * Native ad type enum whose only member, CustomTemplate, is 0 and so the default.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0,
    }
}
