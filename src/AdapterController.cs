using Tizen;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    /// <summary>
    /// Handles the on/off switch and the Scan button.
    /// </summary>
    internal static class AdapterController
    {
        internal static void OnOffSwitchSelectedChanged(object obj, SelectedChangedEventArgs ev)
        {
            Log.Debug(SettingBluetooth.LogTag, "OnOffSwitchSelectedChanged. IsSelected: " + ev.IsSelected);
            if (ev.IsSelected)
            {
                BtModel.Enable();
            }
            else
            {
                BtModel.Disable();
            }
        }

        /// <summary>
        /// Starts a scan, or stops the one that runs.
        /// </summary>
        internal static void ScanButtonClicked(object obj, ClickedEventArgs ev)
        {
            if (BtModel.IsScanning)
            {
                BtModel.StopScan();
            }
            else
            {
                BtModel.StartScan();
            }
        }

        internal static void AutoStart()
        {
            BtModel.StartScan();
        }
    }
}
