/// <summary>
/// A MessageCenter observer; it gets the protobuf payload of the message.
/// </summary>
public delegate void Callback_NetMessage_Handle(byte[] msgData);
