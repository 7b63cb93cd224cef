namespace ch.zentafen.Flares
{
    /// <summary>
    /// Global settings for the <see cref="EasyFlares"/> package.
    /// </summary>
    public static class GlobalFlareSettings
    {
        /// <summary>
        /// Enables or disables the reporting of errors produced by the <see cref="EasyFlares"/> emitters.
        /// </summary>
        /// <value>
        /// <c>true</c> if [report errors]; otherwise, <c>false</c>.
        /// </value>
        public static bool ReportErrors = true;

        /// <summary>
        /// Enables or disables the reporting of warnings issued by the <see cref="EasyFlares"/> emitters.
        /// </summary>
        /// <value>
        /// <c>true</c> if [report warnings]; otherwise, <c>false</c>.
        /// </value>
        public static bool ReportWarnings = true;
    }
}
