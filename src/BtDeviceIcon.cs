/*
 * Lists the icon categories a Bluetooth device can be shown with, ending with Unknown.
 */
using Tizen.Network.Bluetooth;

namespace SettingBluetooth
{
    public enum BtDeviceIcon
    {
        Phone,
        Headset,
        Headphone,
        Computer,
        Keyboard,
        Mouse,
        Printer,
        Health,
        Network,
        Gaming,
        Display,
        Camera,
        Watch,
        Unknown,
    }
}
