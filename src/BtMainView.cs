/*
 * Builds the Bluetooth settings screen: a "Bluetooth" row with an on/off switch, followed by the
 * device list and Scan button while the adapter is on. Create subscribes to BtModel events, so
 * adapter state changes add or remove the device view, clear and retitle the searched group, and
 * relabel the scan button. The static mMainView, set in Create, is the parent that the handler
 * passes to BtDeviceView, so Create must run before any operation state event is handled.
 */
using Tizen;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.Network.Bluetooth;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    class BtMainView
    {
        /// <summary>
        /// The container the device view is added to and removed from when the adapter is switched
        /// on or off.
        /// </summary>
        private static View mMainView = null;

        /// <summary>
        /// Maps adapter operation states to view changes. For example, Searching clears the
        /// searched devices, sets their title to "Scanning for devices..." and the button to
        /// "Stop", and Searched sets them back to "Available devices" and "Scan". Transitional
        /// states change nothing.
        /// </summary>
        private static void BtModelOperationStateChanged(object obj, BtOperationStateChangedEventArgs ev)
        {
            Log.Debug(SettingBluetooth.LogTag, "BtModelOperationStateChanged. OperationState: " + ev.OperationState);
            switch (ev.OperationState)
            {
                case BtOperationState.Deactivated:
                    BtDeviceView.RemoveDeviceView(mMainView);
                    break;
                case BtOperationState.Deactivating:
                    break;
                case BtOperationState.Activated:
                    BtDeviceView.AddDeviceView(mMainView);
                    AdapterController.AutoStart();
                    break;
                case BtOperationState.Activating:
                    break;
                case BtOperationState.Searching:
                    BtDeviceView.RemoveAllSearchedDevices();
                    BtDeviceView.UpdateSearchedTitle("Scanning for devices...");
                    BtDeviceView.UpdateScanButtonText("Stop");
                    break;
                case BtOperationState.Searched:
                    BtDeviceView.UpdateSearchedTitle("Available devices");
                    BtDeviceView.UpdateScanButtonText("Scan");
                    break;
                case BtOperationState.Pairing:
                    break;
                case BtOperationState.Connecting:
                    break;
            }
        }

        public static View Create()
        {
            mMainView = new View()
            {
                Layout = new LinearLayout()
                {
                    LinearOrientation = LinearLayout.Orientation.Vertical,
                    HorizontalAlignment = HorizontalAlignment.Center,
                },
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
            };

            DefaultLinearItem onOffLabel = new DefaultLinearItem()
            {
                WidthSpecification = LayoutParamPolicies.MatchParent,
                Text = "Bluetooth",
            };
            onOffLabel.Label.HorizontalAlignment = HorizontalAlignment.Begin;

            // The switch starts out matching the adapter state, and toggling it goes to
            // AdapterController.
            Switch onOffButton = new Switch
            {
                IsSelected = BtModel.IsEnabled,
            };

            onOffButton.SelectedChanged += AdapterController.OnOffSwitchSelectedChanged;
            onOffLabel.Extra = onOffButton;
            mMainView.Add(onOffLabel);

            // Both handlers are subscribed before the enabled check, so state changes after this
            // point are handled.
            BtModel.OperationStateChanged += BtModelOperationStateChanged;
            BtModel.DeviceChanged += BtDeviceView.BtModelDeviceChanged;

            // Covers an adapter that is already on when the screen is built. AutoStart is skipped
            // while a scan is already running.
            if (BtModel.IsEnabled)
            {
                BtDeviceView.AddDeviceView(mMainView);
                if (!BtModel.IsScanning)
                {
                    AdapterController.AutoStart();
                }
            }

            return mMainView;
        }
    }
}
