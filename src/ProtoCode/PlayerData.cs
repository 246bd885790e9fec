/*
 * Defines a protobuf-net message contract for one player's summary: an id, head icon and frame
 * strings, a level, a name, a state code, a last-login value, and optional invite text and time.
 * Each property is backed by a private field and tagged with a field number that fixes its place
 * on the wire, so changing or reusing numbers breaks compatibility with already-encoded data.
 * Unknown fields read during deserialization go into the IExtensible extension object.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
    [ProtoContract(Name=@"PlayerData")]
    [Serializable]
      public class PlayerData : IExtensible
        {
            /// <summary>
            /// protobuf-net uses this parameterless constructor to create an instance before
            /// filling its fields.
            /// </summary>
            public PlayerData() {}

            private int _roleID;
            /// <summary>
            /// Required members are written even when they hold default values; TwosComplement
            /// encodes the int as a plain varint, so negative values take ten bytes.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name=@"roleID", DataFormat = DataFormat.TwosComplement)]
            public int roleID
            {
                get { return _roleID; }
                set { _roleID = value; }
            }
            private string _headIcon;
            [ProtoMember(2, IsRequired = true, Name=@"headIcon", DataFormat = DataFormat.Default)]
            public string headIcon
            {
                get { return _headIcon; }
                set { _headIcon = value; }
            }
            private string _headFrame;
            [ProtoMember(3, IsRequired = true, Name=@"headFrame", DataFormat = DataFormat.Default)]
            public string headFrame
            {
                get { return _headFrame; }
                set { _headFrame = value; }
            }
            private int _level;
            [ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private string _name;
            [ProtoMember(5, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _state;
            [ProtoMember(6, IsRequired = true, Name=@"state", DataFormat = DataFormat.TwosComplement)]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            private int _lastLoginTime;
            [ProtoMember(7, IsRequired = true, Name=@"lastLoginTime", DataFormat = DataFormat.TwosComplement)]
            public int lastLoginTime
            {
                get { return _lastLoginTime; }
                set { _lastLoginTime = value; }
            }
            /// <summary>
            /// When the value equals the DefaultValue attribute, protobuf-net skips writing it, and
            /// a message without field 8 leaves this empty-string initializer in place.
            /// </summary>
            private string _inviteMsg = string.Empty;
            [ProtoMember(8, IsRequired = false, Name=@"inviteMsg", DataFormat = DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string inviteMsg
            {
                get { return _inviteMsg; }
                set { _inviteMsg = value; }
            }
            /// <summary>
            /// Same pattern as inviteMsg: a zero inviteTime is omitted on the wire and reads back
            /// as zero.
            /// </summary>
            private int _inviteTime = default(int);
            [ProtoMember(9, IsRequired = false, Name=@"inviteTime", DataFormat = DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int inviteTime
            {
                get { return _inviteTime; }
                set { _inviteTime = value; }
            }
            /// <summary>
            /// Extensible.GetExtensionObject creates this holder only when createIfMissing is true,
            /// so it can stay null.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
}
