namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Contains values for for the gender of an ad recipient.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Indicates the user gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Indicates the user is male.
        /// </summary>
        Male,

        /// <summary>
        /// Indicates the user is female.
        /// </summary>
        Female
    }
}
