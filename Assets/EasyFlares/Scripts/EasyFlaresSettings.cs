namespace ch.zentafen.Flares
{
    /// <summary>
    /// Global settings for the <see cref="EasyFlares"/> package.
    /// </summary>
    public static class EasyFlaresSettings
    {
        /// <summary>
        /// Forces the flare to update regardless of occulsion state.
        /// </summary>
        /// <value>
        /// <c>true</c> if [force rerender]; otherwise, <c>false</c>.
        /// </value>
        public static bool ForceRerender { get; set; }
    }
}
