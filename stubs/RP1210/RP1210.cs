/*
 * Stand-in for the RP1210 CAN adapter and the vehicle's TPMS unit, which are devices. Only the
 * members the TPMS program calls are here.
 */
using System.Threading;

namespace rp1210
{
    public class ISO15765Message
    {
        public ISO15765Message(byte txFlags, byte extAddress, uint canId, ushort length, byte[] data)
        {
            CanId = canId;
            Length = length;
            Data = data;
        }

        public uint CanId { get; }
        public ushort Length { get; }
        public byte[] Data { get; }
    }

    public class rp1210driver
    {
        public static bool IsOn;
        public byte[][] resultLog = new byte[64][];
        public int index;
        public bool CANConnected { get; private set; }

        public void CANConnectVOCOMII(int deviceId, string protocol, string dllName, int a, int b, int c, bool d, byte[] driverData, out Thread DataPoller)
        {
            CANConnected = true;
            IsOn = true;
            DataPoller = new Thread(() => { while (IsOn) Thread.Sleep(10); });
        }

        public void CANDisconnect()
        {
            CANConnected = false;
        }

        public void SendData(ISO15765Message message, int a, short blocking)
        {
        }

        public void SendBigData(ISO15765Message message, int a, short blocking)
        {
        }
    }

    public static class SensataRequest
    {
        public static uint ComputeKey(uint seed)
        {
            return seed;
        }
    }
}
