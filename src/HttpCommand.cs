using System;

/// <summary>
/// One HttpManager request and, once it is done, its response.
/// </summary>
public class HttpCommand
{
    public string url;
    public byte[] requestData;
    public Action<NetResponse> callback;
    public NetResponse response;

    /// <summary>
    /// Succeeded is true when the server answered with a success status; msgData is then the
    /// protobuf reply. Otherwise errorCode is the HTTP status, or -1 when no answer came, and
    /// errorMsg says why.
    /// </summary>
    public class NetResponse
    {
        public bool Succeeded;
        public byte[] msgData;
        public int errorCode;
        public string errorMsg;
    }
}
