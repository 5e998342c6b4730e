/*
 * Relays the adapter's power and discovery events as OperationStateChanged, and per-device changes
 * as DeviceChanged carrying a fresh BtDevice. Each request to pair, unpair, connect or disconnect
 * first raises an in-progress state, then calls the device. The device's bond and connection
 * events then come back as a resting state (Paired or Unpaired, Connected or Idle). Every device
 * handed on is subscribed to once, so later changes to it keep flowing through DeviceChanged. All
 * events are raised with a null sender.
 */
using System;
using Tizen;
using Tizen.Network.Bluetooth;

namespace SettingBluetooth
{
    /// <summary>
    /// Turns the Bluetooth adapter's events into OperationStateChanged and DeviceChanged, and carries
    /// out the controllers' requests; it keeps no device list of its own.
    /// </summary>
    internal static class BtModel
    {
        internal static event EventHandler<BtOperationStateChangedEventArgs> OperationStateChanged;
        internal static event EventHandler<BtDeviceChangedEventArgs> DeviceChanged;

        /// <summary>
        /// Runs on the first use of any BtModel member, so adapter events are heard only from then
        /// on. A static constructor runs once, so after Deinit no later call subscribes again.
        /// </summary>
        static BtModel()
        {
            BluetoothAdapter.StateChanged += AdapterStateChanged;
            BluetoothAdapter.DiscoveryStateChanged += AdapterDiscoveryStateChanged;
        }

        /// <summary>
        /// Both flags are read live from the adapter; nothing is cached here.
        /// </summary>
        internal static bool IsEnabled => BluetoothAdapter.IsBluetoothEnabled;
        internal static bool IsScanning => BluetoothAdapter.IsDiscoveryInProgress;

        internal static void Deinit()
        {
            BluetoothAdapter.StateChanged -= AdapterStateChanged;
            BluetoothAdapter.DiscoveryStateChanged -= AdapterDiscoveryStateChanged;
        }

        internal static void Enable()
        {
            BluetoothAdapter.Enable();
        }

        internal static void Disable()
        {
            BluetoothAdapter.Disable();
        }

        internal static void StartScan()
        {
            BluetoothAdapter.StartDiscovery();
        }

        internal static void StopScan()
        {
            BluetoothAdapter.StopDiscovery();
        }

        /// <summary>
        /// Raises DeviceChanged for each bonded device.
        /// </summary>
        internal static void GetBondedDevices()
        {
            // Bonded devices are reported as Connected or Idle, not as Paired, so listeners have
            // to check IsPaired to place them.
            foreach (var device in BluetoothAdapter.GetBondedDevices())
            {
                RaiseDeviceState(device);
            }
        }

        internal static void Pair(BtDevice btDevice)
        {
            // Raising Pairing before CreateBond lets a bond event that comes during or after the
            // call replace it with Paired or Unpaired. In the other order, the stale in-progress
            // state would overwrite the result. The same ordering holds in Unpair, Connect and
            // Disconnect.
            RaiseDeviceChanged(btDevice.Device, BtDeviceState.Pairing);
            btDevice.Device.CreateBond();
        }

        internal static void Unpair(BtDevice btDevice)
        {
            RaiseDeviceChanged(btDevice.Device, BtDeviceState.Unpairing);
            btDevice.Device.DestroyBond();
        }

        internal static void Connect(BtDevice btDevice)
        {
            RaiseDeviceChanged(btDevice.Device, BtDeviceState.Connecting);
            btDevice.Device.Connect();
        }

        internal static void Disconnect(BtDevice btDevice)
        {
            RaiseDeviceChanged(btDevice.Device, BtDeviceState.Disconnecting);
            btDevice.Device.Disconnect();
        }

        private static void AdapterStateChanged(object obj, StateChangedEventArgs ev)
        {
            Log.Debug(SettingBluetooth.LogTag, "AdapterStateChanged. BluetoothState: " + ev.BluetoothState);
            // Any adapter state other than Enabled, not just Disabled, maps to Deactivated.
            var state = ev.BluetoothState == BluetoothState.Enabled ? BtOperationState.Activated : BtOperationState.Deactivated;
            OperationStateChanged?.Invoke(null, new BtOperationStateChangedEventArgs(state));
        }

        private static void AdapterDiscoveryStateChanged(object obj, DiscoveryStateChangedEventArgs ev)
        {
            // The switch has no default, so any other discovery state is dropped without an event.
            switch (ev.DiscoveryState)
            {
                case BluetoothDiscoveryState.Started:
                    OperationStateChanged?.Invoke(null, new BtOperationStateChangedEventArgs(BtOperationState.Searching));
                    break;
                case BluetoothDiscoveryState.Finished:
                    OperationStateChanged?.Invoke(null, new BtOperationStateChangedEventArgs(BtOperationState.Searched));
                    break;
                case BluetoothDiscoveryState.Found:
                    // Found devices are reported in their resting state: Connected or Idle.
                    RaiseDeviceState(ev.DeviceFound);
                    break;
            }
        }

        private static void DeviceBondStateChanged(object obj, EventArgs ev)
        {
            // The device is the event's sender, and its own IsPaired decides whether the result is
            // Paired or Unpaired.
            var device = (BluetoothDevice)obj;
            RaiseDeviceChanged(device, device.IsPaired ? BtDeviceState.Paired : BtDeviceState.Unpaired);
        }

        private static void DeviceConnectionStateChanged(object obj, EventArgs ev)
        {
            // A connection change yields Connected or Idle; there is no separate disconnected
            // state.
            RaiseDeviceState((BluetoothDevice)obj);
        }

        /// <summary>
        /// A device at rest is Connected or Idle.
        /// </summary>
        private static void RaiseDeviceState(BluetoothDevice device)
        {
            RaiseDeviceChanged(device, device.IsConnected ? BtDeviceState.Connected : BtDeviceState.Idle);
        }

        /// <summary>
        /// Listens, once, to each device that it hands on.
        /// </summary>
        private static void RaiseDeviceChanged(BluetoothDevice device, BtDeviceState state)
        {
            // Removing before adding leaves exactly one subscription per handler per device,
            // however often the device is reported. In C#, removing a handler that was never added
            // does nothing. For example, a device found in three scans still raises each change
            // once.
            device.BondStateChanged -= DeviceBondStateChanged;
            device.BondStateChanged += DeviceBondStateChanged;
            device.ConnectionStateChanged -= DeviceConnectionStateChanged;
            device.ConnectionStateChanged += DeviceConnectionStateChanged;
            // A new BtDevice snapshot is made on every call, even when the state repeats.
            DeviceChanged?.Invoke(null, new BtDeviceChangedEventArgs(new BtDevice(device, state)));
        }
    }
}
