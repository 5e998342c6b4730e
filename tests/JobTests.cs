/*
 * Drives the Bluetooth settings app with xUnit through the text host's Screen and Command calls.
 * The fixture sets BT_ENABLED and BT_DEVICES before it builds the app, and it captures the first
 * screen. All tests share that one app instance, so their taps and pairings carry over from test
 * to test. Most tests therefore call Restart first to get a fresh scan. Tap finds a line by its
 * text and sends "tap N" with a bracketed number taken from that line.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tizen.NUI;
using Tizen.Network.Bluetooth;
using Xunit;

namespace SettingBluetooth.Tests
{
    /// <summary>
    /// Starts the app once, as its host does, with the adapter on and the sample devices nearby.
    /// </summary>
    public class AppFixture
    {
        internal static readonly string Devices = Path.Combine(AppContext.BaseDirectory, "devices.txt");

        public AppFixture()
        {
            Environment.SetEnvironmentVariable("BT_ENABLED", "1");
            Environment.SetEnvironmentVariable("BT_DEVICES", Devices);
            new App();
            // This is captured here because later tests change the shared app. It also fills the
            // tappable list that Command's numbers refer to.
            StartScreen = NUIApplication.Screen();
        }

        public string StartScreen { get; }

        private class App : SettingBluetooth
        {
            public App()
            {
                // OnCreate is called directly rather than through Run, so no standard-input loop
                // starts and tests drive the app themselves.
                OnCreate();
            }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// Every test in this collection gets the same AppFixture instance, and xUnit runs the tests of
    /// one collection one at a time rather than in parallel.
    /// </summary>
    [Collection("App")]
    public class JobTests
    {
        private readonly AppFixture mApp;

        public JobTests(AppFixture app)
        {
            mApp = app;
        }

        /// <summary>
        /// Taps the index-th numbered view on the first line holding text; returns the new screen.
        /// </summary>
        private static string Tap(string text, int index = 0)
        {
            // Screen is called again so the numbering matches what Command will use. First throws
            // if no line holds the text.
            var line = NUIApplication.Screen().Split('\n').First(l => l.Contains(text));
            // The index picks among the line's bracketed numbers, so index 1 takes the second one.
            // The lookup throws if the line has fewer numbers than that.
            NUIApplication.Command("tap " + Regex.Matches(line, @"\[(\d+)\]")[index].Groups[1].Value);
            return NUIApplication.Screen();
        }

        /// <summary>
        /// Turns the adapter off, puts the sample devices back and turns it on: a scan runs then.
        /// </summary>
        private static string Restart()
        {
            // A line ending "] on" means the switch is on; one tap turns it off, so the later tap
            // always turns it on.
            if (NUIApplication.Screen().Contains("] on"))
            {
                Tap("Bluetooth", 1);
            }
            // Reloads the sample devices from the same file the fixture named before the adapter
            // is turned back on.
            BluetoothAdapter.Load(AppFixture.Devices);
            return Tap("Bluetooth", 1);
        }

        private static void AssertInOrder(string screen, params string[] parts)
        {
            int at = 0;
            foreach (var part in parts)
            {
                // Each search starts at the previous match, so the parts must appear in the given
                // order.
                at = screen.IndexOf(part, at);
                Assert.True(at >= 0, part + " missing in:\n" + screen);
            }
        }

        [Fact]
        public void StartShowsSwitchOnBondedDevicesAndAScan()
        {
            AssertInOrder(mApp.StartScreen, "Bluetooth [2] on", "Paired devices", "Galaxy Buds Paired <headphone.png>",
                "Scanning for devices...", "Stop");
        }

        [Fact]
        public void SwitchTurnsTheListOffAndOn()
        {
            Restart();
            var screen = Tap("Bluetooth", 1);
            Assert.Contains("Bluetooth [2] off", screen);
            Assert.DoesNotContain("Paired devices", screen);
            Assert.DoesNotContain("Stop", screen);

            screen = Tap("Bluetooth", 1);
            AssertInOrder(screen, "Bluetooth [2] on", "Paired devices", "Galaxy Buds", "Scanning for devices...", "Pixel 7", "Stop");
        }

        [Fact]
        public void ScanListsEachNearbyDeviceOnceAndStopEndsIt()
        {
            Restart();
            var screen = Tap("Stop");
            AssertInOrder(screen, "Available devices", "Pixel 7", "Scan");

            screen = Tap("Scan");
            AssertInOrder(screen, "Paired devices", "Galaxy Buds Paired", "Scanning for devices...",
                "Office Laptop <computer.png>", "Pixel 7 <phone.png>", "MX Keys <keyboard.png>", "MX Master <mouse.png>",
                "LaserJet <printer.png>", "Galaxy Watch <watch.png>", "Jabra Talk <headset.png>", "Stop");
            // The bonded device is found too, and stays once under the paired group.
            Assert.Single(Regex.Matches(screen, "Galaxy Buds"));
            // Counting matches over the whole screen checks that the device appears on exactly one
            // line.
            Assert.Single(Regex.Matches(screen, "Pixel 7"));

            screen = Tap("Stop");
            AssertInOrder(screen, "Available devices", "Pixel 7", "Scan");
        }

        [Fact]
        public void TapOnAFoundDevicePairsIt()
        {
            Restart();
            var screen = Tap("Pixel 7");
            AssertInOrder(screen, "Paired devices", "Galaxy Buds", "Pixel 7 Paired", "Scanning for devices...", "MX Keys");
            Assert.Single(Regex.Matches(screen, "Pixel 7"));
        }

        [Fact]
        public void TapsConnectAndDisconnectAPairedDevice()
        {
            BluetoothDevice keys = null;
            // Keeps the last device named MX Keys that a discovery event reports. It is
            // unsubscribed right after Restart so later scans leave it alone.
            EventHandler<DiscoveryStateChangedEventArgs> found = (obj, ev) => keys = ev.DeviceFound?.Name == "MX Keys" ? ev.DeviceFound : keys;
            BluetoothAdapter.DiscoveryStateChanged += found;
            Restart();
            BluetoothAdapter.DiscoveryStateChanged -= found;
            // Pairing Pixel 7 puts two devices in the paired group, which makes the move of a
            // connected device visible.
            Tap("Pixel 7");
            // A connected device moves to the end of the paired group.
            var screen = Tap("Galaxy Buds");
            AssertInOrder(screen, "Paired devices", "Pixel 7 Paired", "Galaxy Buds Connected", "Scanning for devices...");

            screen = Tap("Galaxy Buds");
            AssertInOrder(screen, "Paired devices", "Pixel 7 Paired", "Galaxy Buds Paired", "Scanning for devices...");

            // A found device that connects unpaired moves to the paired group, and back when it disconnects.
            keys.Connect();
            // Connect is called on the device, not through a tap, so the screen is read afresh.
            screen = NUIApplication.Screen();
            AssertInOrder(screen, "Paired devices", "MX Keys Connected", "Scanning for devices...");
            Assert.Single(Regex.Matches(screen, "MX Keys"));
            keys.Disconnect();
            Assert.Single(Regex.Matches(NUIApplication.Screen(), "MX Keys"));
        }

        [Fact]
        public void DetailsPageUnpairsAPairedDeviceOnly()
        {
            Restart();
            // Index 1 is the second number on the Pixel 7 line. It opens the details page, whereas
            // index 0 pairs the device, as the earlier test shows.
            var screen = Tap("Pixel 7", 1);
            AssertInOrder(screen, "Device details", "Device name", "Pixel 7");
            Assert.DoesNotContain("Unpair", screen);
            // Command pops the page only when more than one page is open, so this returns to the
            // list.
            NUIApplication.Command("back");

            screen = Tap("Galaxy Buds", 1);
            AssertInOrder(screen, "Device details", "Device name", "Galaxy Buds", "Unpair");
            screen = Tap("Unpair");
            // Once unpaired, Galaxy Buds is listed after the scanning header among the found
            // devices.
            AssertInOrder(screen, "Paired devices", "Scanning for devices...", "Galaxy Buds", "Stop");
            Assert.Single(Regex.Matches(screen, "Galaxy Buds"));
        }
    }
}
