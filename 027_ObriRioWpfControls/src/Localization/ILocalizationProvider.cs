namespace ObriRio.WpfControls.Localization
{
    /// <summary>
    /// The <see cref="ILocalizationProvider"/> is the interface for the provider of the actual application's culture.
    /// </summary>
    public interface ILocalizationProvider
    {
        /// <summary>
        /// Gets the localized text for the given control name.
        /// </summary>
        /// <param name="controlName">The name of the control and the name of the associated resource key.</param>
        /// <returns>The lozalized text according to the resource key and the actual culture.</returns>
        string GetLocalizedControlString(string controlName);

        /// <summary>
        /// Gets the localized text for the given string identifier.
        /// </summary>
        string GetLocalizedString(string stringIdentifier);
    }
}
