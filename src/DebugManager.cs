/*
 * Captures error and exception log messages with their stack traces into an in-memory UTF-8 buffer
 * and uploads that buffer as a form post to ServerManager.s_logServerUrl. Awake registers
 * LogHandler as the global log callback and keeps the object alive across scene loads. OnDestroy
 * unregisters the callback and releases the buffer. LogHandler starts an upload after five
 * recorded errors or once the buffer passes 10 KB, and each upload puts a fresh buffer in place
 * before its request goes out.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using EldaTec;

public class DebugManager : Singleton<DebugManager>
{

    private FpsCounter _fpsCounter;
    /// <summary>
    /// Looks up the FpsCounter on the same GameObject the first time it is read, then returns the
    /// cached reference.
    /// </summary>
    public FpsCounter fpsCounter
    {
        get
        {
            if (_fpsCounter == null)
            {
                _fpsCounter = GetComponent<FpsCounter>();
            }
            return _fpsCounter;
        }
    }

    #region file hander

    /// <summary>
    /// A single buffer, created on first use through the static Instance, that every DebugManager
    /// reaches without holding its own reference.
    /// </summary>
    private class FileHandler
    {
        public FileHandler()
        {
            Init();
        }

        public static FileHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FileHandler();
                }
                return _instance;
            }
        }

        public long LogSize
        {
            get
            {
                return _memStream == null ? 0 : _memStream.Length;
            }
        }

        private void Init()
        {
            // Releases any existing stream and writer first, so Init can also serve to start a
            // new, empty buffer.
            Dispose();
            _memStream = new MemoryStream();
            _streamWriter = new StreamWriter(_memStream, new UTF8Encoding(true));
            // AutoFlush pushes each WriteLine straight into the memory stream, so LogSize counts
            // every recorded entry without an explicit flush.
            _streamWriter.AutoFlush = true;
        }

        public void WriteLog(string s)
        {
            _streamWriter.WriteLine(s);
        }

        public IEnumerator SendLogFileToServer()
        {
            if (string.IsNullOrEmpty(ServerManager.s_logServerUrl))
            {
                Debug.LogError("[DebugManager] log server url is empty!");
                yield break;
            }

            // This note is written before the snapshot is taken, so it ends up in the uploaded
            // content.
            WriteLog(string.Format("[DebugManager] Sending {0} bytes...", _memStream.Length));

            _memStream.Seek(0, SeekOrigin.Begin);
            WWWForm form = new WWWForm();

            // Names take the form user_timestamp_002.log. The counter gives each upload in this
            // session its own three-digit suffix, starting at 000.
            String filename = String.Format(_sendLogFileNameFormat, U8SDKInterface.Instance.Username,
                Utils.GetTimeStamp(true), _sendLogCount++);
            form.AddField("filename", filename);
            string content = Encoding.UTF8.GetString(_memStream.ToArray());
            form.AddField("content", content, Encoding.UTF8);
            // Init swaps in a new buffer once the content has been copied into the form, so
            // anything logged while the request is pending goes into the next upload.
            Init();

            WWW www = new WWW(ServerManager.s_logServerUrl, form);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("[DebugManager] upload log error: " + www.error);
            }
            else
            {
                Console.WriteLine(@"Log sent to server successfully");
            }
        }

        public void Dispose()
        {
            if (_memStream != null)
            {
                _memStream.Dispose();
                _memStream.Close();
                _memStream = null;
            }
            if (_streamWriter != null)
            {
                _streamWriter.Dispose();
                _streamWriter.Close();
                _streamWriter = null;
            }
        }

        private const string _sendLogFileNameFormat = "{0}_{1}_{2:D3}.log";
        private static FileHandler _instance;
        private MemoryStream _memStream;
        private StreamWriter _streamWriter;
        private int _sendLogCount = 0;
    }

    #endregion

    const int k_max_error_count = 5;
    /// <summary>
    /// Byte threshold compared against LogSize: 10 * 1024 = 10240.
    /// </summary>
    const int k_max_log_size = 10 * 1024;
    private int _errorCount = 0;

    //test
    public bool isShowRiver = true;
    public bool isShowItem = true;
    public bool isShowAI = true;
    public bool isShowJiaju = true;
    public bool isShowFangzi = true;
    public bool isShowWujian = true;
    public bool isShowZhiwu = true;

    public bool isShowCao = true;
    public bool isShowChe = true;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Application.RegisterLogCallback(LogHandler);
    }


    public void SendLogToServer()
    {
        StartCoroutine(FileHandler.Instance.SendLogFileToServer());
    }


    /// <summary>
    /// Clears the global log callback so Unity stops calling LogHandler on this destroyed object.
    /// </summary>
    protected void OnDestroy()
    {
        FileHandler.Instance.Dispose();
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// Only Error and Exception entries are recorded, each as the message and log type followed by
    /// one tab-indented line per stack frame. The thresholds are checked on every callback,
    /// whatever its type. For example, the fifth recorded error reaches k_max_error_count, which
    /// starts an upload coroutine and resets the count to zero.
    /// </summary>
    private void LogHandler(string logString, string stackTrace, LogType logType)
    {
        if (logType == LogType.Error || logType == LogType.Exception)
        {
            ++_errorCount;
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0}\nStackTrace({1}):\n", logString, logType.ToString()));
            string[] traces = stackTrace.Split('\n');
            foreach (var trace in traces)
            {
                sb.Append(string.Format("\t{0}\n", trace));
            }
            FileHandler.Instance.WriteLog(sb.ToString());
        }

        if (_errorCount >= k_max_error_count || FileHandler.Instance.LogSize > k_max_log_size)
        {
            SendLogToServer();
            _errorCount = 0;
        }
    }
}
