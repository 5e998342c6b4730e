using Tizen;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    /// <summary>
    /// Handles a tap on a device row.
    /// </summary>
    internal static class DeviceController
    {
        /// <summary>
        /// Pairs an unpaired device, connects a paired one and disconnects a connected one.
        /// </summary>
        internal static void DeviceItemClicked(object obj, ClickedEventArgs ev)
        {
            var btDevice = (((View)obj).BindingContext as Device).BtDevice;
            Log.Debug(SettingBluetooth.LogTag, "DeviceItemClicked. Address: " + btDevice.Address + ", State: " + btDevice.DeviceState);
            if (!btDevice.IsPaired)
            {
                BtModel.Pair(btDevice);
            }
            else if (btDevice.DeviceState == BtDeviceState.Connected)
            {
                BtModel.Disconnect(btDevice);
            }
            else
            {
                BtModel.Connect(btDevice);
            }
        }
    }
}
