/// <summary>
/// A UdpMessageCenter observer.
/// </summary>
public delegate void Callback_UdpMessage_Handle(Event_UdpMessageData data);
