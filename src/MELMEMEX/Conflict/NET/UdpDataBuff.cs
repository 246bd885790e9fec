/*
 * Tracks UDP sequence numbers so that repeated or late packets of some command types can be
 * dropped, and splits datagrams into header and payload. GetSendSequenceNumber numbers outgoing
 * packets. GetData parses an incoming datagram, and IgnoreData checks its number against the last
 * one accepted from the same sender. ResetBuff puts all counters back to their starting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game_Proto;

namespace MELMEMEX.Conflict.NET
{
    public class UdpConstants
    {
        public static int HEAD_TYPE_LEN = 2;
        public static int HEAD_NUMBER_LEN = 4;		// sequence number.
    }

    [Serializable]
    public class UdpDataBuff
    {
        public const int k_senderMaxCount = 100;

        /// <summary>
        /// Sending starts at 1 and the receive floor is 0, so a first packet numbered 1 passes
        /// IgnoreData.
        /// </summary>
        private static uint minSendNum = 1;
        private static uint minReceiveNum = 0;

        private uint _sendSeqNum;
        private Dictionary<int, uint> _recSeqNumDic;
        private static List<UdpProtocolCommand> _ignorableUdpProCmdList;

        public UdpDataBuff(int senderCount)
        {
            this._sendSeqNum = minSendNum;

            // Keys run from 0 to senderCount inclusive, so 4 gives keys 0 to 4; ResetBuff relies
            // on this unbroken run.
            this._recSeqNumDic = new Dictionary<int, uint>(senderCount + 1);
            for (int i = 0; i <= senderCount; i++)
                this._recSeqNumDic.Add(i, minReceiveNum);

            // The list is static, so each new instance rebuilds the copy that all instances share;
            // the foreach cast matches the two enums by numeric value.
            Array udpProCmdArray = Enum.GetValues(typeof(IgnorableUdpProtocolCommand));
            _ignorableUdpProCmdList = new List<UdpProtocolCommand>(udpProCmdArray.Length);
            foreach (UdpProtocolCommand udpProCmd in udpProCmdArray)
                _ignorableUdpProCmdList.Add(udpProCmd);
        }

        public void ResetBuff()
        {
            _sendSeqNum = minSendNum;
            for (int i = 0; i <= _recSeqNumDic.Count - 1; i++)
                _recSeqNumDic[i] = minReceiveNum;
        }

        public void SetSendSeqNum(uint sequenceNumber)
        {
            _sendSeqNum = sequenceNumber;
        }

        private static Dictionary<T1, T2> GetDictionary<T1, T2>(T2 defaultValue)
        {
            Array keyArray = Enum.GetValues(typeof(T1));
            Dictionary<T1, T2> keyValueDic = new Dictionary<T1, T2>(keyArray.Length);

            foreach (T1 key in keyArray)
                keyValueDic.Add(key, defaultValue);

            return keyValueDic;
        }

        public uint GetSendSequenceNumber()
        {
            // Returns the current number, then advances it: a fresh buffer gives 1, 2, 3.
            return this._sendSeqNum++;
        }

        public bool IgnoreData(int receiveTarget, UdpProtocolCommand protocalType, uint sequenceNumber)
        {
            // Other commands are never dropped and leave the stored number alone.
            if (!_ignorableUdpProCmdList.Contains(protocalType))
                return false;

            // With 5 stored, 5 is ignored, 7 is accepted and stored, and then a late 6 is ignored.
            // An unknown receiveTarget throws KeyNotFoundException.
            if (sequenceNumber <= this._recSeqNumDic[receiveTarget])
            {
                Debug.Log(string.Format("ignore data:receiveTarget={0},protocalType={1},sequenceNumber={2}",
                    receiveTarget, protocalType, sequenceNumber));
                return true;
            }
            else
            {
                this._recSeqNumDic[receiveTarget] = sequenceNumber;
                return false;
            }
        }

        public static bool GetData(byte[] receive, out UdpData tmpUdpData)
        {
            tmpUdpData = new UdpData();
            if (receive.Length < UdpConstants.HEAD_TYPE_LEN + UdpConstants.HEAD_NUMBER_LEN)
                return false;

            byte[] protocalTypeByte = new byte[UdpConstants.HEAD_TYPE_LEN];
            Array.Copy(receive, 0, protocalTypeByte, 0, UdpConstants.HEAD_TYPE_LEN);
            // Both fields are big-endian; reversing before BitConverter reads them correctly on a
            // little-endian host, so 00 03 00 00 00 0A gives type 3 and sequence 10.
            Array.Reverse(protocalTypeByte);
            tmpUdpData.protocolType = (UdpProtocolCommand)BitConverter.ToUInt16(protocalTypeByte, 0);

            byte[] sequenceNumberByte = new byte[UdpConstants.HEAD_NUMBER_LEN];
            Array.Copy(receive, UdpConstants.HEAD_TYPE_LEN, sequenceNumberByte, 0, UdpConstants.HEAD_NUMBER_LEN);
            Array.Reverse(sequenceNumberByte);
            tmpUdpData.sequenceNumber = BitConverter.ToUInt32(sequenceNumberByte, 0);

            // A datagram of exactly 6 bytes gives an empty payload.
            byte[] pbByte = new byte[receive.Length - UdpConstants.HEAD_TYPE_LEN - UdpConstants.HEAD_NUMBER_LEN];
            Array.Copy(receive, UdpConstants.HEAD_TYPE_LEN + UdpConstants.HEAD_NUMBER_LEN, pbByte, 0, pbByte.Length);
            tmpUdpData.data = pbByte;

            return true;
        }
    }
}
