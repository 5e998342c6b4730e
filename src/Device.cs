/*
 * Holds the latest BtDevice snapshot for one list row and exposes it to bindings. Name and
 * ImageUrl are computed from that snapshot. State turns DeviceState into localized text, and for
 * Idle it also checks the live IsPaired. UpdateState swaps in a new snapshot and notifies only
 * State.
 */
using System.ComponentModel;

namespace SettingBluetooth
{
    /// <summary>
    /// A row of the device list, bound by Name, State and ImageUrl; UpdateState tells the row that
    /// the state has changed.
    /// </summary>
    internal class Device : INotifyPropertyChanged
    {
        internal Device(BtDevice btDevice)
        {
            BtDevice = btDevice;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal BtDevice BtDevice { get; private set; }

        public string Name => BtDevice.Name;

        /// <summary>
        /// The enum name is lower-cased and appended to the resource path set in OnCreate. For
        /// example, Icon Headphone gives GetPath() + "images/headphone.png".
        /// </summary>
        public string ImageUrl => Resources.GetPath() + "images/" + BtDevice.Icon.ToString().ToLower() + ".png";

        public string State
        {
            get
            {
                switch (BtDevice.DeviceState)
                {
                    case BtDeviceState.Idle:
                        // An idle device shows the paired text only while it is bonded; an
                        // unbonded idle device shows nothing.
                        return BtDevice.IsPaired ? res.locale.Resources.IDS_BT_BODY_PAIRED : "";
                    case BtDeviceState.Paired:
                        return res.locale.Resources.IDS_BT_BODY_PAIRED;
                    case BtDeviceState.Connecting:
                        return res.locale.Resources.IDS_BT_SBODY_CONNECTING_ING;
                    case BtDeviceState.Connected:
                        return res.locale.Resources.IDS_BT_SBODY_CONNECTED_M_STATUS;
                    case BtDeviceState.Disconnecting:
                        return res.locale.Resources.IDS_BT_BODY_DISCONNECTING;
                    case BtDeviceState.ServiceSearching:
                        return res.locale.Resources.IDS_BT_POP_SEARCHING_SERVICES_ING;
                    // Pairing, Unpairing, Unpaired and any other unlisted state show an empty
                    // string.
                    default:
                        return "";
                }
            }
        }

        internal void UpdateState(BtDevice btDevice)
        {
            BtDevice = btDevice;
            // Only State is announced, so bound Name and ImageUrl are not re-read, even if the new
            // snapshot's values differ.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(State)));
        }
    }
}
