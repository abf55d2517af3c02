/*
 * Platform operations behind one interface: a startup hook, hiding the keyboard, opening settings,
 * checking whether location services are enabled, and saving a picture stream, which returns a
 * string.
 */
namespace BrasaNix.Services
{
    using System.IO;

    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Devices.Sensors;
    using Microsoft.Maui.Storage;

    public interface IPlatformService
    {
        void OnApplicationStart();
        void HideKeyboard();
        void OpenSettings();
        bool IsLocationServicesEnabled();
        string SavePicture(Stream data);
    }
}
