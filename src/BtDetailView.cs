using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    /// <summary>
    /// The details page of a device row: its name, and Unpair for a paired device.
    /// </summary>
    internal static class BtDetailView
    {
        internal static void CreateDetailView(Device device)
        {
            var navigator = NUIApplication.GetDefaultWindow().GetDefaultNavigator();
            var content = new View()
            {
                Layout = new LinearLayout()
                {
                    LinearOrientation = LinearLayout.Orientation.Vertical,
                },
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
            };
            content.Add(new TextLabel() { Text = res.locale.Resources.IDS_BT_BODY_DEVICENAME });
            content.Add(new TextLabel() { Text = device.Name });

            if (device.BtDevice.IsPaired)
            {
                var unpairButton = new Button() { Text = res.locale.Resources.IDS_BT_OPT_UNPAIR };
                // Unpairing puts the device back under the searched group of the list it returns to.
                unpairButton.Clicked += (obj, ev) =>
                {
                    BtModel.Unpair(device.BtDevice);
                    navigator.Pop();
                };
                content.Add(unpairButton);
            }

            navigator.Push(new ContentPage()
            {
                AppBar = new AppBar() { Title = res.locale.Resources.IDS_BT_BODY_DETAILS },
                Content = content,
            });
        }
    }
}
