/*
 * Wraps one adapter device together with a state that is fixed when the wrapper is made. The
 * address, name and pairing flag are read from the wrapped device on every access, so they can
 * change later while DeviceState cannot. Icon turns the device's class into an icon value, and
 * Device.ImageUrl uses that value as a file name.
 */
using Tizen.Network.Bluetooth;

namespace SettingBluetooth
{
    /// <summary>
    /// The model's view of an adapter device in one state; everything but the state is read from the
    /// adapter's device.
    /// </summary>
    internal class BtDevice
    {
        /// <summary>
        /// BtModel.RaiseDeviceChanged makes a new instance for every state it reports, so two
        /// instances can wrap the same device with different states.
        /// </summary>
        internal BtDevice(BluetoothDevice device, BtDeviceState deviceState)
        {
            Device = device;
            DeviceState = deviceState;
        }

        internal BluetoothDevice Device { get; }
        internal BtDeviceState DeviceState { get; }
        /// <summary>
        /// These pass through to the wrapped device each time, so IsPaired may already disagree
        /// with a DeviceState such as Pairing or Unpairing.
        /// </summary>
        internal string Address => Device.Address;
        internal string Name => Device.Name;
        internal bool IsPaired => Device.IsPaired;

        /// <summary>
        /// The major class picks the icon; for audio/video, peripheral, imaging and wearable devices
        /// the minor class refines it.
        /// </summary>
        internal BtDeviceIcon Icon
        {
            get
            {
                // Read once up front; only the AudioVideo, Peripheral, Imaging and Wearable cases
                // use it.
                int minor = Device.Class.MinorDeviceClassType;
                switch (Device.Class.MajorDeviceClassType)
                {
                    case BluetoothMajorDeviceClassType.Computer:
                        return BtDeviceIcon.Computer;
                    case BluetoothMajorDeviceClassType.Phone:
                        return BtDeviceIcon.Phone;
                    case BluetoothMajorDeviceClassType.LanNetworkAccessPoint:
                        return BtDeviceIcon.Network;
                    case BluetoothMajorDeviceClassType.AudioVideo:
                        return minor == 6 ? BtDeviceIcon.Headphone : BtDeviceIcon.Headset;
                    case BluetoothMajorDeviceClassType.Peripheral:
                        // Checked in order: minor 0x20 gives 0x20 & 0x30 = 0x20, so Mouse; minor
                        // 0x30 gives 0x30, so not Mouse, but bit 0x10 is set, so Keyboard; minor
                        // 0x00 gives Unknown.
                        return (minor & 0x30) == 0x20 ? BtDeviceIcon.Mouse
                            : (minor & 0x10) != 0 ? BtDeviceIcon.Keyboard : BtDeviceIcon.Unknown;
                    case BluetoothMajorDeviceClassType.Imaging:
                        // The first set bit wins in the order 0x20, 0x08, 0x04: minor 0x28 gives
                        // Printer even though 0x08 is also set, and 0x0C gives Camera.
                        return (minor & 0x20) != 0 ? BtDeviceIcon.Printer
                            : (minor & 0x08) != 0 ? BtDeviceIcon.Camera
                            : (minor & 0x04) != 0 ? BtDeviceIcon.Display
                            : BtDeviceIcon.Unknown;
                    case BluetoothMajorDeviceClassType.Wearable:
                        // Only an exact match counts; minor 0x01 gives Watch, and any other value
                        // gives Unknown.
                        return minor == 1 ? BtDeviceIcon.Watch : BtDeviceIcon.Unknown;
                    case BluetoothMajorDeviceClassType.Toy:
                        return BtDeviceIcon.Gaming;
                    case BluetoothMajorDeviceClassType.Health:
                        return BtDeviceIcon.Health;
                    // Any major class not listed above, including a value outside the enum, gets
                    // the Unknown icon.
                    default:
                        return BtDeviceIcon.Unknown;
                }
            }
        }
    }
}
