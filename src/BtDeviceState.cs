/*
 * Lists the device states that BtDeviceView.BtModelDeviceChanged switches on to move entries
 * between the paired and searched groups.
 */
using Tizen.Network.Bluetooth;

namespace SettingBluetooth
{
    public enum BtDeviceState
    {
        Idle,
        Pairing,
        Unpairing,
        Paired,
        Unpaired,
        Connecting,
        Connected,
        Disconnecting,
        ServiceSearching,
    }
}
