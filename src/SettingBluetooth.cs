using Tizen.NUI;
using Tizen.NUI.Components;

namespace SettingBluetooth
{
    /// <summary>
    /// The app: shows BtMainView as its first page and lets go of the model when it ends.
    /// </summary>
    class SettingBluetooth : NUIApplication
    {
        public const string LogTag = "SettingBluetooth";

        protected override void OnCreate()
        {
            base.OnCreate();
            Resources.SetPath(DirectoryInfo.Resource);
            GetDefaultWindow().GetDefaultNavigator().Push(new ContentPage
            {
                Content = BtMainView.Create(),
            });
        }

        protected override void OnTerminate()
        {
            BtModel.Deinit();
            base.OnTerminate();
        }

        static void Main(string[] args)
        {
            new SettingBluetooth().Run(args);
        }
    }
}
