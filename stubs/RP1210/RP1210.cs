/*
 * Stand-in for the RP1210 CAN adapter and the vehicle's TPMS unit, which are devices. Only the
 * members the TPMS program calls are here. Each request (byte 0: count of the bytes that follow,
 * then the diagnostic service and its data) is answered at once with a reply frame put in
 * resultLog at index: reads (22) and writes (2E) of the unit's in-memory values, the session
 * (10), reset (11) and security (27) requests. A write changes the value that a later read
 * returns. The key that the unit expects is SensataRequest.ComputeKey of the seed it sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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

        // The unit's values by data identifier, kept for as long as the program runs.
        private static readonly Dictionary<ushort, byte[]> Values = new Dictionary<ushort, byte[]>
        {
            { 0xF190, Encoding.ASCII.GetBytes("2M93JMHA5KW000101") },                // VIN
            { 0xDE07, Enumerable.Repeat((byte)0xFF, 56).ToArray() },               // sensor IDs by location
            { 0xDE08, new byte[] { 0x01, 0x7B, 0x01, 0x59, 0x01, 0x36, 0, 0, 0x01, 0x7B } }, // placard pressures, 2 kPa units
            { 0xDE09, new byte[] { 0x01, 0x01 } },                                  // spare tyre: first byte 1 if yes
            { 0xDE02, new byte[] { 0x00, 0x01 } },                                  // tyre positions: second byte 1 for dual tyres
            { 0xDE0A, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF } },                      // spare sensor ID
        };
        private static readonly Random Random = new Random();
        private uint _seed;

        static rp1210driver()
        {
            foreach (ushort did in new ushort[] { 0xA506, 0xA507, 0xA508, 0xA509, 0xA50A, 0xA50B, 0xA50D, 0xA50E })
                Values[did] = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 9 };       // battery level, tens of percent
        }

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
            byte[] request = message.Data.Skip(1).Take(message.Data[0]).ToArray();
            byte[] reply;
            ushort did = request.Length > 2 ? (ushort)((request[1] << 8) | request[2]) : (ushort)0;
            switch (request[0])
            {
                case 0x22:
                    reply = Values.ContainsKey(did) ? request.Take(3).Concat(Values[did]).ToArray() : new byte[] { 0x7F, 0x22, 0x31 };
                    break;
                case 0x2E:
                    Values[did] = request.Skip(3).ToArray();
                    reply = request.Take(3).ToArray();
                    break;
                case 0x27 when request[1] == 0x03:
                    _seed = (uint)Random.Next(1, int.MaxValue);
                    reply = new byte[] { 0x27, 0x03 }.Concat(BitConverter.GetBytes(_seed).Reverse()).ToArray();
                    break;
                case 0x27:
                    uint key = (uint)((request[2] << 24) | (request[3] << 16) | (request[4] << 8) | request[5]);
                    reply = key == SensataRequest.ComputeKey(_seed) ? request.Take(2).ToArray() : new byte[] { 0x7F, 0x27, 0x35 };
                    break;
                default:
                    reply = request.Take(2).ToArray();
                    break;
            }
            if (reply[0] != 0x7F)
                reply[0] += 0x40;

            // CAN id of the unit's answer, then the reply, padded to the 19 bytes the readers need.
            byte[] frame = new byte[] { 0x18, 0xDA, 0xF9, 0x33, 0x00 }.Concat(reply).ToArray();
            Array.Resize(ref frame, Math.Max(frame.Length, 19));
            resultLog[index % resultLog.Length] = frame;
            index++;
        }

        public void SendBigData(ISO15765Message message, int a, short blocking)
        {
            SendData(message, a, blocking);
        }
    }

    public static class SensataRequest
    {
        // The stand-in unit's own key routine, which the stand-in unit above checks.
        public static uint ComputeKey(uint seed)
        {
            return ((seed << 7) | (seed >> 25)) ^ 0x5A5A5A5A;
        }
    }
}
