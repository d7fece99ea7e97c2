namespace GoogleMobileAds.Api
{
    // Describes the gender of the user for the purposes of ad targeting.
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so an unset Gender reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
