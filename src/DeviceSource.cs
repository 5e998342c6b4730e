/*
 * Keeps the list's two groups, paired devices then searched devices, as an observable collection
 * of observable collections. Callers move a device between the groups with the Find, Add and
 * Remove methods. Rows are matched by Address, so a fresh BtDevice for the same device finds its
 * existing row. Group titles raise PropertyChanged when set, so a bound header can follow a title
 * change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SettingBluetooth
{
    /// <summary>
    /// A group of the device list with its bound Title.
    /// </summary>
    internal class DeviceGroup : ObservableCollection<Device>
    {
        private string mTitle;

        internal DeviceGroup(string title)
        {
            mTitle = title;
        }

        public string Title
        {
            get => mTitle;
            set
            {
                mTitle = value;
                // This raises the collection's PropertyChanged for Title; it fires even when the
                // new title equals the old one.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        internal Device Find(BtDevice btDevice)
        {
            // Matches by address and returns the first matching row, or null if none match.
            return this.FirstOrDefault(device => device.BtDevice.Address == btDevice.Address);
        }
    }

    /// <summary>
    /// The two groups of BtDeviceView's list, paired devices and searched devices; devices are
    /// matched by address.
    /// </summary>
    internal class DeviceSource : ObservableCollection<DeviceGroup>
    {
        private readonly DeviceGroup mPairedDevices = new DeviceGroup(res.locale.Resources.IDS_BT_BODY_PAIRED_DEVICES);
        private readonly DeviceGroup mSearchedDevices = new DeviceGroup(res.locale.Resources.IDS_BT_BODY_AVAILABLE_DEVICES);

        internal DeviceSource()
        {
            // The order of these two calls fixes the order of the groups: paired first, then
            // searched.
            Add(mPairedDevices);
            Add(mSearchedDevices);
        }

        internal Device FindInPaired(BtDevice btDevice)
        {
            return mPairedDevices.Find(btDevice);
        }

        internal Device FindInSearched(BtDevice btDevice)
        {
            return mSearchedDevices.Find(btDevice);
        }

        internal void AddToPaired(BtDevice btDevice)
        {
            // There is no duplicate check; adding the same address twice makes two rows, and Find
            // then returns only the first.
            mPairedDevices.Add(new Device(btDevice));
        }

        internal void AddToSearched(BtDevice btDevice)
        {
            mSearchedDevices.Add(new Device(btDevice));
        }

        internal void RemoveFromPaired(BtDevice btDevice)
        {
            // When no row matches, Find gives null, Remove returns false and the group stays
            // unchanged.
            mPairedDevices.Remove(FindInPaired(btDevice));
        }

        internal void RemoveFromSearched(BtDevice btDevice)
        {
            mSearchedDevices.Remove(FindInSearched(btDevice));
        }

        /// <summary>
        /// The paired group is searched first. If neither group holds the address, the ??
        /// expression yields null and the call throws NullReferenceException.
        /// </summary>
        internal void UpdateState(BtDevice btDevice)
        {
            (FindInPaired(btDevice) ?? FindInSearched(btDevice)).UpdateState(btDevice);
        }

        internal void RemoveAllSearchedDevices()
        {
            // Clear empties the group with a single Reset notification, not one removal per row.
            mSearchedDevices.Clear();
        }

        internal void UpdateSearchedTitle(string title)
        {
            mSearchedDevices.Title = title;
        }
    }
}
