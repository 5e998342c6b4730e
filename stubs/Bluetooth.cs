// Stand-in for Tizen.Network.Bluetooth, which no registry serves: one adapter whose nearby devices
// come from the file named by BT_DEVICES (one a line: address,name,device class in hex,yes or no
// for bonded); it is on at start when BT_ENABLED=1. Every event is raised at once, on the caller's
// thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tizen.Network.Bluetooth
{
    public enum BluetoothState
    {
        Disabled,
        Enabled,
    }

    public enum BluetoothDiscoveryState
    {
        Started,
        Finished,
        Found,
    }

    public enum BluetoothMajorDeviceClassType
    {
        Computer = 1,
        Phone,
        LanNetworkAccessPoint,
        AudioVideo,
        Peripheral,
        Imaging,
        Wearable,
        Toy,
        Health,
    }

    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(BluetoothState state)
        {
            BluetoothState = state;
        }

        public BluetoothState BluetoothState { get; }
    }

    public class DiscoveryStateChangedEventArgs : EventArgs
    {
        internal DiscoveryStateChangedEventArgs(BluetoothDiscoveryState state, BluetoothDevice device = null)
        {
            DiscoveryState = state;
            DeviceFound = device;
        }

        public BluetoothDiscoveryState DiscoveryState { get; }
        public BluetoothDevice DeviceFound { get; }
    }

    /// <summary>
    /// The major and minor classes of a Bluetooth class of device.
    /// </summary>
    public class BluetoothClass
    {
        internal BluetoothClass(int classOfDevice)
        {
            MajorDeviceClassType = (BluetoothMajorDeviceClassType)((classOfDevice >> 8) & 0x1F);
            MinorDeviceClassType = (classOfDevice >> 2) & 0x3F;
        }

        public BluetoothMajorDeviceClassType MajorDeviceClassType { get; }
        public int MinorDeviceClassType { get; }
    }

    public class BluetoothDevice
    {
        internal BluetoothDevice(string[] fields)
        {
            Address = fields[0];
            Name = fields[1];
            Class = new BluetoothClass(Convert.ToInt32(fields[2], 16));
            IsPaired = fields[3] == "yes";
        }

        public string Address { get; }
        public string Name { get; }
        public BluetoothClass Class { get; }
        public bool IsPaired { get; private set; }
        public bool IsConnected { get; private set; }

        public event EventHandler BondStateChanged;
        public event EventHandler ConnectionStateChanged;

        /// <summary>
        /// Bonding here succeeds at once with no remote device; on a real device the result arrives
        /// later and can fail.
        /// </summary>
        public void CreateBond()
        {
            IsPaired = true;
            BondStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void DestroyBond()
        {
            IsPaired = false;
            BondStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Connect()
        {
            IsConnected = true;
            ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            IsConnected = false;
            ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public static class BluetoothAdapter
    {
        private static List<BluetoothDevice> sDevices;

        static BluetoothAdapter()
        {
            Load(Environment.GetEnvironmentVariable("BT_DEVICES"));
        }

        public static bool IsBluetoothEnabled { get; private set; } = Environment.GetEnvironmentVariable("BT_ENABLED") == "1";
        public static bool IsDiscoveryInProgress { get; private set; }

        public static event EventHandler<StateChangedEventArgs> StateChanged;
        public static event EventHandler<DiscoveryStateChangedEventArgs> DiscoveryStateChanged;

        /// <summary>
        /// Replaces the nearby devices with those of the file; none when path is null.
        /// </summary>
        public static void Load(string path)
        {
            sDevices = path == null ? new List<BluetoothDevice>()
                : File.ReadLines(path).Where(line => line.Contains(',')).Select(line => new BluetoothDevice(line.Split(','))).ToList();
        }

        public static IEnumerable<BluetoothDevice> GetBondedDevices()
        {
            return sDevices.Where(device => device.IsPaired).ToList();
        }

        public static void Enable()
        {
            if (!IsBluetoothEnabled)
            {
                IsBluetoothEnabled = true;
                StateChanged?.Invoke(null, new StateChangedEventArgs(BluetoothState.Enabled));
            }
        }

        /// <summary>
        /// A running scan finishes before the adapter reports off.
        /// </summary>
        public static void Disable()
        {
            if (IsBluetoothEnabled)
            {
                StopDiscovery();
                IsBluetoothEnabled = false;
                StateChanged?.Invoke(null, new StateChangedEventArgs(BluetoothState.Disabled));
            }
        }

        public static void StartDiscovery()
        {
            // No check is made that the adapter is on or already scanning, unlike Tizen, which
            // throws InvalidOperationException. Every device is reported at once, and the scan
            // stays in progress until StopDiscovery or Disable; the real adapter reports Finished
            // by itself when its scan ends.
            IsDiscoveryInProgress = true;
            DiscoveryStateChanged?.Invoke(null, new DiscoveryStateChangedEventArgs(BluetoothDiscoveryState.Started));
            foreach (var device in sDevices.ToList())
            {
                DiscoveryStateChanged?.Invoke(null, new DiscoveryStateChangedEventArgs(BluetoothDiscoveryState.Found, device));
            }
        }

        public static void StopDiscovery()
        {
            if (IsDiscoveryInProgress)
            {
                IsDiscoveryInProgress = false;
                DiscoveryStateChanged?.Invoke(null, new DiscoveryStateChangedEventArgs(BluetoothDiscoveryState.Finished));
            }
        }
    }
}
