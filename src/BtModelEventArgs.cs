using System;

namespace SettingBluetooth
{
    /// <summary>
    /// Carries the adapter-wide state of BtModel.OperationStateChanged.
    /// </summary>
    internal class BtOperationStateChangedEventArgs : EventArgs
    {
        internal BtOperationStateChangedEventArgs(BtOperationState operationState)
        {
            OperationState = operationState;
        }

        internal BtOperationState OperationState { get; }
    }

    /// <summary>
    /// Carries the device of BtModel.DeviceChanged, in its new state.
    /// </summary>
    internal class BtDeviceChangedEventArgs : EventArgs
    {
        internal BtDeviceChangedEventArgs(BtDevice btDevice)
        {
            BtDevice = btDevice;
        }

        internal BtDevice BtDevice { get; }
    }
}
