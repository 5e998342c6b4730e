/*
 * Lists the adapter operation states that BtMainView reacts to by adding, removing or retitling
 * the device view.
 */
using Tizen.Network.Bluetooth;

namespace SettingBluetooth
{
    public enum BtOperationState
    {
        Deactivated,
        Deactivating,
        Activated,
        Activating,
        Searching,
        Searched,
        Pairing,
        Connecting,
    }
}
