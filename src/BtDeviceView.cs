/*
 * Shows Bluetooth devices in a grouped list with paired and searched groups, plus a Scan button,
 * and keeps that list in step with BtModel device events. One DeviceSource feeds a CollectionView
 * whose item and header templates bind to each device's Name, State and ImageUrl and to each
 * group's Title. BtModelDeviceChanged turns each reported device state into adds, removals and
 * state updates on that source. All members share the static fields, and AddDeviceView must run
 * before the other methods, since they use the source and button it creates.
 */
using System;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    /// <summary>
    /// Static, so the screen holds at most one device list, one scan button and one source at a
    /// time.
    /// </summary>
    internal static class BtDeviceView
    {
        /// <summary>
        /// Set by AddDeviceView and cleared by RemoveDeviceView.
        /// </summary>
        private static CollectionView mDeviceView;
        private static Button mScanButton;
        /// <summary>
        /// Holds the paired and searched groups that the list renders and that BtModelDeviceChanged
        /// edits.
        /// </summary>
        private static DeviceSource mDeviceSource;

        /// <summary>
        /// Builds a vertical list that shows the source's groups, each under a title header, with
        /// one row per device.
        /// </summary>
        private static CollectionView CreateCollectionView(DeviceSource source, bool isPairedDeviceView = false)
        {
            return new CollectionView
            {
                ItemsSource = source,
                ItemsLayouter = new LinearLayouter(),
                ItemTemplate = new DataTemplate(() =>
                {
                    var item = new DefaultLinearItem()
                    {
                        WidthSpecification = LayoutParamPolicies.MatchParent
                    };
                    // Title and subtitle follow the bound device's Name and State, so updates to
                    // those properties redraw the row.
                    item.Label.SetBinding(TextLabel.TextProperty, "Name");
                    item.Label.HorizontalAlignment = HorizontalAlignment.Begin;
                    item.SubLabel.SetBinding(TextLabel.TextProperty, "State");
                    item.SubLabel.HorizontalAlignment = HorizontalAlignment.Begin;
                    var imageViewStyle = new ImageViewStyle();
                    // The icon tint changes with the row's visual state: the same dark blue when
                    // normal or focused, orange when pressed, grey when disabled.
                    imageViewStyle.Color = new Selector<Color>()
                    {
                        Normal = new Color("#17234D"),
                        Focused = new Color("#17234D"),
                        Pressed = new Color("#FF6200"),
                        Disabled = new Color("#CACACA")
                    };
                    item.Icon = new ImageView(imageViewStyle);
                    item.Icon.SetBinding(ImageView.ResourceUrlProperty, "ImageUrl");
                    item.Icon.WidthSpecification = item.Icon.HeightSpecification = 40;
                    // A tap on the row itself goes to DeviceController, while the "i" button below
                    // opens the detail view instead.
                    item.Clicked += DeviceController.DeviceItemClicked;
                    // A tap only raises Clicked and does not leave the item marked as selected.
                    item.IsSelectable = false;
                    var detailButton = new Button()
                    {
                        Text = "i",
                    };
                    detailButton.WidthSpecification = 40;
                    detailButton.Clicked += (obj, ev) =>
                    {
                        // The button gets its Device from its BindingContext, which comes from the
                        // row it sits in.
                        Button button = (Button)obj;
                        var device = button.BindingContext as Device;
                        Log.Debug(SettingBluetooth.LogTag, "Button clicked. Name: " + device.Name);
                        BtDetailView.CreateDetailView(device);
                    };
                    item.Extra = detailButton;

                    return item;
                }),
                GroupHeaderTemplate = new DataTemplate(() =>
                {
                    var groupItem = new DefaultTitleItem()
                    {
                        WidthSpecification = LayoutParamPolicies.MatchParent
                    };
                    groupItem.Label.SetBinding(TextLabel.TextProperty, "Title");
                    groupItem.Label.HorizontalAlignment = HorizontalAlignment.Begin;
                    return groupItem;
                }),
                IsGrouped = true,
                ScrollingDirection = ScrollableBase.Direction.Vertical,
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
                SelectionMode = ItemSelectionMode.Single
            };
        }

        /// <summary>
        /// Each call creates a new source, so entries from an earlier call are not carried over.
        /// The source is assigned before GetBondedDevices because BtModelDeviceChanged writes into
        /// mDeviceSource.
        /// </summary>
        internal static void AddDeviceView(View view)
        {
            Log.Info(SettingBluetooth.LogTag, "Add device view");
            mDeviceSource = new DeviceSource();
            mDeviceView = BtDeviceView.CreateCollectionView(mDeviceSource);
            view.Add(mDeviceView);
            BtModel.GetBondedDevices();

            // Added after the list, so it sits below it in the parent's vertical layout.
            mScanButton = new Button() { Text = "Scan" };
            mScanButton.Clicked += AdapterController.ScanButtonClicked;
            view.Add(mScanButton);
        }

        internal static void RemoveDeviceView(View view)
        {
            Log.Info(SettingBluetooth.LogTag, "Remove device view");
            // Uses the view's conversion to bool, so a repeat call, after the fields are set to
            // null, removes nothing.
            if (mDeviceView)
            {
                view.Remove(mDeviceView);
                mDeviceView = null;
            }
            if (mScanButton)
            {
                view.Remove(mScanButton);
                mScanButton = null;
            }
        }

        /// <summary>
        /// Clears only the searched group. BtMainView calls it when a new scan starts.
        /// </summary>
        internal static void RemoveAllSearchedDevices()
        {
            Log.Info(SettingBluetooth.LogTag, "Remove all searched devices");
            mDeviceSource.RemoveAllSearchedDevices();
        }

        internal static void UpdateSearchedTitle(string title)
        {
            mDeviceSource.UpdateSearchedTitle(title);
        }

        /// <summary>
        /// BtMainView sets "Stop" while searching and "Scan" once the search ends.
        /// </summary>
        internal static void UpdateScanButtonText(string text)
        {
            mScanButton.Text = text;
        }

        /// <summary>
        /// Applies one device state change to the two groups. A device is kept in the paired group
        /// or the searched group, never both. For example, an Idle device with IsPaired false that
        /// is listed as paired is removed from paired, then added to searched or updated there.
        /// </summary>
        internal static void BtModelDeviceChanged(object obj, BtDeviceChangedEventArgs ev)
        {
            Log.Debug(SettingBluetooth.LogTag, "BtModelDeviceChanged. Address: " + ev.BtDevice.Address + ", State: " + ev.BtDevice.DeviceState);
            switch (ev.BtDevice.DeviceState)
            {
                case BtDeviceState.Idle:
                    if (ev.BtDevice.IsPaired)
                    {
                        if (mDeviceSource.FindInPaired(ev.BtDevice) == null)
                        {
                            mDeviceSource.AddToPaired(ev.BtDevice);
                        }
                        else
                        {
                            mDeviceSource.UpdateState(ev.BtDevice);
                        }
                    }
                    else
                    {
                        if (mDeviceSource.FindInPaired(ev.BtDevice) != null)
                        {
                            mDeviceSource.RemoveFromPaired(ev.BtDevice);
                        }
                        if (mDeviceSource.FindInSearched(ev.BtDevice) != null)
                        {
                            mDeviceSource.UpdateState(ev.BtDevice);
                        }
                        else
                        {
                            mDeviceSource.AddToSearched(ev.BtDevice);
                        }
                    }
                    break;
                // Only devices already in the searched group are updated. A pairing device not
                // listed there is ignored.
                case BtDeviceState.Pairing:
                    if (mDeviceSource.FindInSearched(ev.BtDevice) != null)
                    {
                        mDeviceSource.UpdateState(ev.BtDevice);
                    }
                    break;
                // Unpairing causes no change. The list moves the device only when Unpaired
                // arrives.
                case BtDeviceState.Unpairing:
                    break;
                // Moves the device from searched to paired. If it is already paired, its state is
                // updated instead.
                case BtDeviceState.Paired:
                    if (mDeviceSource.FindInSearched(ev.BtDevice) != null)
                    {
                        mDeviceSource.RemoveFromSearched(ev.BtDevice);
                    }
                    if (mDeviceSource.FindInPaired(ev.BtDevice) == null)
                    {
                        mDeviceSource.AddToPaired(ev.BtDevice);
                    }
                    else
                    {
                        mDeviceSource.UpdateState(ev.BtDevice);
                    }
                    break;
                // The device goes back to searched only if it is not already there, and no state
                // update is made when it is.
                case BtDeviceState.Unpaired:
                    if (mDeviceSource.FindInSearched(ev.BtDevice) == null)
                    {
                        mDeviceSource.AddToSearched(ev.BtDevice);
                    }
                    if (mDeviceSource.FindInPaired(ev.BtDevice) != null)
                    {
                        mDeviceSource.RemoveFromPaired(ev.BtDevice);
                    }
                    break;
                // Only devices in the paired group are updated.
                case BtDeviceState.Connecting:
                    if (mDeviceSource.FindInPaired(ev.BtDevice) != null)
                    {
                        mDeviceSource.UpdateState(ev.BtDevice);
                    }
                    break;
                case BtDeviceState.Connected:
                    if (mDeviceSource.FindInPaired(ev.BtDevice) != null)
                    {
                        // The device is removed and re-added rather than only updated, and its
                        // state is refreshed afterwards.
                        mDeviceSource.RemoveFromPaired(ev.BtDevice);
                        mDeviceSource.AddToPaired(ev.BtDevice);
                        mDeviceSource.UpdateState(ev.BtDevice);
                    }
                    else
                    {
                        // A connected device not yet listed as paired moves there from the searched group.
                        if (mDeviceSource.FindInSearched(ev.BtDevice) != null)
                        {
                            mDeviceSource.RemoveFromSearched(ev.BtDevice);
                        }
                        mDeviceSource.AddToPaired(ev.BtDevice);
                    }
                    break;
                // Same remove, re-add and update steps as Connected, applied only to devices
                // already paired.
                case BtDeviceState.Disconnecting:
                    if (mDeviceSource.FindInPaired(ev.BtDevice) != null)
                    {
                        mDeviceSource.RemoveFromPaired(ev.BtDevice);
                        mDeviceSource.AddToPaired(ev.BtDevice);
                        mDeviceSource.UpdateState(ev.BtDevice);
                    }
                    break;
                // Service searching is not shown in the list.
                case BtDeviceState.ServiceSearching:
                    break;
            }
        }
    }
}
