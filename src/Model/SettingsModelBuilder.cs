/*
 * Factory returning a new SettingsModel, already loaded from stored settings.
 */
namespace FillBlank.Model
{
    class SettingsModelBuilder
    {
        public static ISettingsModel GetNewSettings()
        {
            return new SettingsModel();
        }
    }
}
