/*
 * Three-valued gender enum for the ads API; Unknown is 0, the default.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }
}
