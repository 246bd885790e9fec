using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using ProtoBuf;

/// <summary>
/// Protobuf over HTTP, for the calls made before the lobby link is up (login, register, account
/// bind). Each request is a POST to ServerManager.s_httpUrl whose body is framed like a TCP
/// message (length, command, payload); the reply body is the bare protobuf answer. Requests run on
/// background threads, and Update hands the finished ones to their callbacks on the main thread.
/// </summary>
public class HttpManager : Singleton<HttpManager>
{
    private Queue<HttpCommand> _doneQueue = new Queue<HttpCommand>();

    /// <summary>
    /// Every caller passes isSync false, and only the asynchronous way is written.
    /// </summary>
    public void SendMessage(ProtocolCommand protocalType, IExtensible data, Action<HttpCommand.NetResponse> callback, bool isSync)
    {
        HttpCommand command = new HttpCommand();
        command.url = ServerManager.s_httpUrl;
        command.requestData = DataToBytes(protocalType, SocketManager.ProtoBuf_Serializer(data));
        command.callback = callback;

        Thread thread = new Thread(() => Post(command));
        thread.IsBackground = true;
        thread.Start();
    }

    private static byte[] DataToBytes(ProtocolCommand protocalType, byte[] data)
    {
        byte[] resultBytes = new byte[Constants.HEAD_LEN + data.Length];
        Array.Copy(BitConverterBigEndian.GetBytes(resultBytes.Length), 0, resultBytes, 0, Constants.HEAD_DATA_LEN);
        Array.Copy(BitConverterBigEndian.GetBytes((short)protocalType), 0, resultBytes, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
        Array.Copy(data, 0, resultBytes, Constants.HEAD_LEN, data.Length);
        return resultBytes;
    }

    private void Post(HttpCommand command)
    {
        HttpCommand.NetResponse response = new HttpCommand.NetResponse();
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(command.url);
            request.Method = "POST";
            request.ContentType = "application/octet-stream";
            request.ContentLength = command.requestData.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(command.requestData, 0, command.requestData.Length);
            }
            using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
            using (Stream stream = webResponse.GetResponseStream())
            using (MemoryStream body = new MemoryStream())
            {
                stream.CopyTo(body);
                response.Succeeded = true;
                response.msgData = body.ToArray();
                response.errorCode = (int)webResponse.StatusCode;
            }
        }
        catch (WebException e)
        {
            // A status outside 2xx also arrives here, with the response attached.
            HttpWebResponse webResponse = e.Response as HttpWebResponse;
            response.errorCode = webResponse != null ? (int)webResponse.StatusCode : -1;
            response.errorMsg = e.Message;
        }
        catch (Exception e)
        {
            response.errorCode = -1;
            response.errorMsg = e.Message;
        }

        command.response = response;
        lock (_doneQueue)
        {
            _doneQueue.Enqueue(command);
        }
    }

    void Update()
    {
        while (true)
        {
            HttpCommand command;
            lock (_doneQueue)
            {
                if (_doneQueue.Count == 0)
                {
                    return;
                }
                command = _doneQueue.Dequeue();
            }
            command.callback(command.response);
        }
    }
}
