/*
 * Connects to a local dispatcher web service to authorize an application or component, report its
 * begin and end events, request in-app upgrades and file crash reports. ADP_Initialize must run
 * first. It reads a port and a timeout from the registry and scans ports until a session opens. It
 * then subscribes to a reply topic built from the session token, starts a background thread that
 * polls the dispatcher into a locked message list, and checks the service status. Every later
 * request carries a session ID from Utilities.GetRandomID and then waits in getSessionResponse for
 * the queued reply with that ID. Authorization replies set m_bAuthorized, which the begin, end,
 * upgrade and crash calls require, and ADP_Close tears the whole chain down again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Threading;
using Microsoft.Win32;

namespace com.intel.adp
{
    /// <summary>
    /// Instance state is shared between the caller's thread and the polling thread. Only m_msgQeue
    /// is guarded by m_lockMsgQueue; the flags and m_lastResponse are plain fields read and written
    /// from both sides.
    /// </summary>
    public class Core
    {
        DispatcherProxyClient m_dispatcher_client;//DispatcherProxyClient to connect to the local Dispatcher Service
        string m_tokenCurrentApp;//current app token.
        Thread m_threadGetMsg;//this thread is used to get the messages from the dispatcher service while the app authorization is valid.
        bool m_bgetMsgListening; //status of top handler
        /// <summary>
        /// Rewritten by the polling thread after every GetMessage call, so it reflects the most
        /// recent poll. Every public call other than ADP_Initialize and ADP_Close returns it
        /// unchanged when it is not ADP_SUCCESS.
        /// </summary>
        ADP_RET_CODE m_lastResponse; //the code returned from the last operations such as App Authorizaiton, App Begin Status, App/Comp Uninstallation/Update.
        /// <summary>
        /// Filled only by getMessageToQueue and drained only by getSessionResponse, which removes a
        /// message once its session ID matches. Replies that no caller waits for stay in the list
        /// until ADP_Close clears it.
        /// </summary>
        List<LocalMessageType_s> m_msgQeue;//the communication buffer of msg between the threadGetMessageQueue() and the functions calls to proxy.
        Object m_lockMsgQueue;//the lock mutex for the comunication buffer.
        string m_currentAppID;//currently authorized app
        string m_currentCompID;//currently authorized component and authorization msgID.
        bool m_bAuthorized;//current authorization state
        bool m_bAppBeginEvent; //current app begin/end state.
        /// <summary>
        /// Counted in 100 ms polls by getSessionResponse, so the registry value in seconds is
        /// multiplied by 10; the default 300 is about 30 seconds.
        /// </summary>
        int m_nRetryMax = 300;//how many times to try when getting responses. Resolved by number of seconds in Regestry.

        /// <summary>
        /// Only the queue and its lock are created here. The dispatcher client, token and thread
        /// exist only after ADP_Initialize.
        /// </summary>
        internal Core()
        {
            m_msgQeue = new List<LocalMessageType_s>();
            m_lockMsgQueue = new Object();
        }

        /// <summary>
        /// Returns ADP_SUCCESS only when a session opens, the reply topic is subscribed, the
        /// polling thread starts and the service status reply validates. Every failure after the
        /// session opened ends that session and closes the client before returning.
        /// </summary>
        internal ADP_RET_CODE ADP_Initialize()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            // Default port, kept when the registry key or value is missing or reading it throws. A
            // value that is not an Int32 makes the unboxing cast throw and also ends up here.
            Int32 nDispatcherServicePort = 8888;
            //retrieve Dispatcher Service port number from regestry.
            try
            {
                using (RegistryKey serKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Intel\\ServicesManager"))
                {
                    if (serKey != null)
                    {
                        Object _dspPort = serKey.GetValue("DispatcherServicePort");
                        if (_dspPort == null)
                        {
                            nDispatcherServicePort = 8888;
                        }
                        else
                        {
                            nDispatcherServicePort = (Int32)_dspPort;
                        }
                    }
                }
            }
            catch (Exception)
            {
                nDispatcherServicePort = 8888;
            }
            //retrieve system IPC Timeout value from Registry.
            try
            {
                using (RegistryKey sdkKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Intel\\ADP_SDK"))
                {
                    if (sdkKey != null)
                    {
                        Object _timeout = sdkKey.GetValue("TimeOut");
                        if (_timeout == null)
                        {
                            m_nRetryMax = 300;//30s
                        }
                        else
                        {
                            // Values outside 3..180 seconds fall back to 30, so m_nRetryMax stays
                            // between 30 and 1800 polls, that is 3 to 180 seconds.
                            Int32 nTimeout = (Int32)_timeout;
                            if (nTimeout < 3 || nTimeout > 180)
                            {
                                nTimeout = 30;
                            }

                            m_nRetryMax = nTimeout * 10;//in 100ms
                        }
                    }
                    else
                    {
                        m_nRetryMax = 300;//30s
                    }
                }
            }
            catch (Exception)
            {
                m_nRetryMax = 300;//30s
            }

            // Tries ports until BeginSession succeeds. Starting from 8888 the order is 8888, then
            // 16996 through 17005, eleven attempts in all. A lower start first tries itself and
            // then jumps to 8888. A start between 8889 and 17005 counts up by one to 17005. A
            // start of 17006 or higher is tried once, because the while test then fails.
            do
            {
                //build DispatcherClientProcy to connect with Dispatecher Service.
                string address = string.Format("http://127.0.0.1:{0}/DispatcherProxy", nDispatcherServicePort);
                System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(address);
                System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding();
                binding.Name = "BasicHttpBinding_DispatcherProxy";
                // A fresh client is built on every pass, since a failed attempt closes the
                // previous one below.
                m_dispatcher_client = new DispatcherProxyClient(binding, endpoint);
                if (m_dispatcher_client == null)
                {
                    return ADP_RET_CODE.ADP_FAILURE;
                }

                // On success ProxyBeginSession stores the session token in m_tokenCurrentApp,
                // which every later request and the reply topic name are built from.
                retCode = ProxyBeginSession();
                if (retCode != ADP_RET_CODE.ADP_SUCCESS)
                {
                    m_dispatcher_client.Close();
                    if (nDispatcherServicePort < 8888)
                    {
                        nDispatcherServicePort = 8888;
                    }
                    else if (nDispatcherServicePort == 8888)
                    {
                        nDispatcherServicePort = 16996;
                    }
                    else if (nDispatcherServicePort < 17006)
                    {
                        nDispatcherServicePort++;
                    }
                }
            } while (nDispatcherServicePort < 17006 && retCode != ADP_RET_CODE.ADP_SUCCESS);


            // After the loop, retCode holds the result for the last port tried, for example
            // ADP_NOT_AVAILABLE when nothing answered there.
            if (retCode != ADP_RET_CODE.ADP_SUCCESS)
            {
                return retCode;
            }

            // Subscribes to the same topic string that every request later names as its
            // ReplyTopic.
            retCode = ProxySubscribeTopic();

            if (retCode != ADP_RET_CODE.ADP_SUCCESS)
            {
                ProxyEndSession();
                m_dispatcher_client.Close();
                return retCode;
            }

            //keep getting message queue until authorization returns FALSE.
            m_bgetMsgListening = true;
            // m_bgetMsgListening must already be true here, because threadGetMessageQueue exits as
            // soon as it reads false. The same flag marks the instance as initialized for the
            // other public calls.
            m_threadGetMsg = new Thread(threadGetMessageQueue);
            if (m_threadGetMsg != null)
            {
                // A background thread does not keep the process alive on exit while it is still
                // polling.
                m_threadGetMsg.IsBackground = true;
                m_threadGetMsg.Start();
            }
            else
            {
                ProxyUnsubscribeTopic();
                ProxyEndSession();
                m_dispatcher_client.Close();
                return ADP_RET_CODE.ADP_FAILURE;
            }

            //send app service status to Dispatcher
            string strSessionID = ProxySendServiceStatusReq();
            // A null ID means the send threw. ADP_Close is used here rather than the manual
            // teardown above, because the polling thread is already running and must be stopped
            // along with the session.
            if (strSessionID == null)
            {
                ADP_Close();
                return ADP_RET_CODE.ADP_FAILURE;
            }

            //waiting for reply.
            retCode = getSessionResponse(strSessionID);
            // The status reply goes through validateAppStatusResponse, so an incompatible version
            // comes back as ADP_INCOMPATIBLE_VERSION and a missing reply as ADP_TIMEOUT, each
            // after closing.
            if (retCode != ADP_RET_CODE.ADP_SUCCESS)
            {
                ADP_Close();
            }

            return retCode;

        }

        /// <summary>
        /// Sends an application authorization request for appid and waits for the reply. A reply
        /// that passes the signature, certificate, ID and expiry checks returns ADP_AUTHORIZED, not
        /// ADP_SUCCESS, and sets m_bAuthorized. No reply within the retry limit gives ADP_TIMEOUT.
        /// </summary>
        internal ADP_RET_CODE ADP_IsAuthorized(string appid)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;
            // m_bgetMsgListening serves as the initialized flag: it is true from the thread start
            // in ADP_Initialize until ADP_Close.
            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            // Records appid in m_currentAppID even if the send then fails, and later requests and
            // reply checks use that stored value.
            string strSessionID = ProxySendAppAuthorizationReq(appid);
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            //sent to dispatcher and waiting for reply
            retCode = getSessionResponse(strSessionID);

            return retCode;
        }

        /// <summary>
        /// Same flow as ADP_IsAuthorized, but the reply must name both appid and compid. Success
        /// also sets m_bAuthorized, which then satisfies the checks in the begin, end, upgrade and
        /// crash calls.
        /// </summary>
        internal ADP_RET_CODE ADP_IsAppAuthorized(string appid, string compid)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;
            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            string strSessionID = ProxySendCompAuthorizationReq(appid, compid);
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            //sent to dispatcher and waiting for reply
            retCode = getSessionResponse(strSessionID);

            return retCode;
        }

        /// <summary>
        /// Tears down in a fixed order. The flag is cleared first so the polling loop stops, then
        /// the topic is unsubscribed and the session ended while the token is still known, then the
        /// thread is aborted and the state reset. The result is that of ProxyEndSession, because
        /// the unsubscribe result is overwritten.
        /// </summary>
        internal ADP_RET_CODE ADP_Close()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;
            try
            {
                if (!m_bgetMsgListening)
                {
                    return ADP_RET_CODE.ADP_NOT_INITIALIZED;
                }

                m_bgetMsgListening = false;

                retCode = ProxyUnsubscribeTopic();

                retCode = ProxyEndSession();
                if (m_threadGetMsg != null)
                {
                    m_threadGetMsg.Abort();
                }
                // Resetting these means a later ADP_Initialize starts unauthorized, with no begin
                // event and an empty queue.
                m_lastResponse = ADP_RET_CODE.ADP_SUCCESS;
                m_bAuthorized = false;
                m_bAppBeginEvent = false;
                m_dispatcher_client.Close();
                m_msgQeue.Clear();
            }
            // If they didn't initialize first, the Proxy will fail.
            // If the Dispatcher disconnected, the Proxy will fail.
            // These aren't bad scenarios as long as we can "catch" those cases.
            catch (Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            return retCode;
        }

        /// <summary>
        /// Requires initialization, a clean last poll and a prior successful authorization. A
        /// second call after a success returns ADP_SUCCESS without contacting the dispatcher.
        /// m_bAppBeginEvent is set only when getSessionResponse returns exactly ADP_SUCCESS.
        /// </summary>
        internal ADP_RET_CODE ADP_ApplicationBeginEvent()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            if (!m_bAuthorized)
            {
                return ADP_RET_CODE.ADP_NOT_AUTHORIZED;
            }

            if (m_bAppBeginEvent)//already begin, so no operation happened.
            {
                return ADP_RET_CODE.ADP_SUCCESS;
            }

            //send request to dispatcher.
            string strSessionID = ProxySendApplicationBeginEventReq();
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            retCode = getSessionResponse(strSessionID);

            if (retCode == ADP_RET_CODE.ADP_SUCCESS)
            {
                m_bAppBeginEvent = true;
            }

            return retCode;

        }

        /// <summary>
        /// Requires a recorded begin event, otherwise returns ADP_NO_APP_BEGIN_EVENT. After this
        /// call, even a failed one, ADP_ApplicationBeginEvent will send a new begin request.
        /// </summary>
        internal ADP_RET_CODE ADP_ApplicationEndEvent()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            if (!m_bAuthorized)
            {
                return ADP_RET_CODE.ADP_NOT_AUTHORIZED;
            }

            if (!m_bAppBeginEvent) //not yet begin
            {
                return ADP_RET_CODE.ADP_NO_APP_BEGIN_EVENT;
            }

            //send request to dispatcher.
            m_bAppBeginEvent = false;//set this flag first to ensure it's not considered authorized anymore even the operation is failed.
            string strSessionID = ProxySendApplicationEndEventReq();
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            retCode = getSessionResponse(strSessionID);

            return retCode;

        }

        /// <summary>
        /// Asks the dispatcher to move from the authorized m_currentAppID to targetAppId.
        /// targetAppId is placed into the payload text as given.
        /// </summary>
        internal ADP_RET_CODE ADP_InAppUpgrade(string targetAppId)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            if (!m_bAuthorized)
            {
                return ADP_RET_CODE.ADP_NOT_AUTHORIZED;
            }

            //send request to dispatcher.
            string strSessionID = ProxySendInAppUpgradeReq(targetAppId);
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            retCode = getSessionResponse(strSessionID);

            return retCode;

        }

        /// <summary>
        /// Writes an XML crash report under the current user's local application data folder and
        /// then passes its path to the dispatcher. A null Module, Message or Category is written as
        /// "Not provided". The result is ADP_SUCCESS, or ADP_ERR_DATA_TOO_BIG when ErrorData was
        /// dropped.
        /// </summary>
        internal ADP_RET_CODE ADP_ReportCrash(string Module, UInt32 LineNumber, string Message, string Category, string ErrorData, List<ADP_CrashReportField> CustomFields)
        {
            string _crash_report_dir = "";
            ADP_RET_CODE ret_code = ADP_RET_CODE.ADP_SUCCESS;

            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            if (!m_bAuthorized)
            {
                return ADP_RET_CODE.ADP_NOT_AUTHORIZED;
            }


            //Get the %localappdata% path and append the relative directory from registry "HKEY_CURRENT_USER\\SOFTWARE\\Intel\\ADP_SDK" "CrashReportPath",
            //or "Intel\\IntelAppUpSDK\\CrashReports\\" if it is not set, to create the final output directory
            try
            {
                // Reads the Local AppData entry from the current user's shell folder key. When the
                // key or value is missing or unreadable, the relative part below is appended to
                // the root of the C: drive instead.
                using (RegistryKey adpKeyLocal = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders"))
                {
                    if (adpKeyLocal != null)
                    {
                        _crash_report_dir = (string)adpKeyLocal.GetValue("Local AppData");

                        if (_crash_report_dir == null)
                        {
                            _crash_report_dir = "C:\\";
                        }
                        else
                        {
                            // The separator is added here because the default relative part
                            // appended next starts without one.
                            _crash_report_dir += "\\";
                        }
                    }
                    else
                    {
                        _crash_report_dir = "C:\\";
                    }
                }
            }
            catch (Exception)
            {
                _crash_report_dir = "C:\\";
            }
            try
            {
                using (RegistryKey adpKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Intel\\ADP_SDK"))
                {
                    if (adpKey != null)
                    {
                        string dirAppendix = (string)adpKey.GetValue("CrashReportPath");

                        if (dirAppendix == null)
                        {
                            _crash_report_dir += "Intel\\IntelAppUpSDK\\CrashReports";
                        }
                        else
                        {
                            // The registry string is appended unchanged. The @ on an identifier
                            // only allows keyword names and does not change the value.
                            _crash_report_dir += @dirAppendix; // Read in as a relative dir path
                        }
                    }
                    else
                    {
                        _crash_report_dir += "Intel\\IntelAppUpSDK\\CrashReports";
                    }
                }
            }
            catch (Exception)
            {
                _crash_report_dir += "Intel\\IntelAppUpSDK\\CrashReports";
            }

            //Make sure the full path where we'll save the report actually exists
            try
            {
                // Create makes any missing parent directories too, and FullName then yields the
                // absolute, normalized form of the combined path. A failure here returns
                // ADP_FAILURE before anything is written.
                DirectoryInfo _output_directory = new System.IO.DirectoryInfo(_crash_report_dir);
                if (!_output_directory.Exists)
                {
                    _output_directory.Create();
                }
                _crash_report_dir = _output_directory.FullName;
            }
            catch (Exception)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            try
            {
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                string crashProcessName = (currentProcess != null) ? (currentProcess.ProcessName) : (""); //In case getting the current process throws an exception
                // Cuts the process name at its first dot when text comes before it, so
                // "Game.vshost" becomes "Game". A name that starts with a dot is kept whole.
                int trunc = crashProcessName.IndexOf('.');
                if (trunc > 0)
                {
                    crashProcessName = crashProcessName.Remove(trunc);
                }

                DateTime now = System.DateTime.Now;
                // The sortable "s" format gives yyyy-MM-ddTHH:mm:ss regardless of the current
                // culture.
                string timestamp = now.ToString("s");
                timestamp = timestamp.Replace(':', '-'); //ISO 8601 colors in time don't play nice with filenames, so just replace with dashes
                timestamp = timestamp.Replace('/', '-'); //Just in case slashes show up in ISO 8601

                // From here _crash_report_dir holds the full file path rather than a directory,
                // and that file path is what ProxySendCrashReportReq sends.
                _crash_report_dir += "\\" + crashProcessName + " " + timestamp + ".xml"; //Form OS-friendly filename

                using (XmlWriter writer = XmlWriter.Create(_crash_report_dir))
                {
                    // CrashReport wraps one element named after the process, and every field below
                    // goes inside that inner element.
                    writer.WriteStartElement("CrashReport");
                    writer.WriteStartElement(XmlConvert.EncodeLocalName(crashProcessName)); //This element is expected, but ADP doesn't use this information, so let's just set it to the process name

                    writer.WriteElementString("ApplicationID", m_currentAppID);
                    writer.WriteElementString("ModuleName", Module == null ? "Not provided" : Module);
                    writer.WriteElementString("LineNumber", LineNumber.ToString());
                    writer.WriteElementString("Error", Message == null ? "Not provided" : Message);
                    writer.WriteElementString("Category", Category == null ? "Not provided" : Category);
                    writer.WriteElementString("Runtime", "Microsoft .NET Framework");
                    writer.WriteElementString("RuntimeVersion", Environment.Version.ToString());
                    writer.WriteElementString("OS", Environment.OSVersion.Platform.ToString());
                    writer.WriteElementString("OSVersion", Environment.OSVersion.Version.ToString());
                    writer.WriteElementString("SDKVersion", "1.1.2");
                    // Uses the same time as the file name, but keeps the colons and adds a fixed
                    // ".000" millisecond suffix.
                    writer.WriteElementString("Timestamp", now.ToString("s") + ".000");

                    if (ErrorData != null)
                    {
                        // The limit counts string characters, so 4000 characters are written while
                        // 4001 drop the element entirely rather than truncating it.
                        if (ErrorData.Length > 4000)
                        {
                            ret_code = ADP_RET_CODE.ADP_ERR_DATA_TOO_BIG; //Still want to write the file, but also want to report that the error data was left out
                        }
                        else
                        {
                            writer.WriteElementString("ErrorData", ErrorData);
                        }
                    }

                    // Each field becomes a CustomField element with a name attribute and the value
                    // as text. A null or empty list writes no CustomFields element at all.
                    if (CustomFields != null && CustomFields.Count > 0)
                    {
                        writer.WriteStartElement("CustomFields");

                        foreach (ADP_CrashReportField field in CustomFields)
                        {
                            writer.WriteStartElement("CustomField");
                            writer.WriteAttributeString("name", field.name);
                            writer.WriteString(field.value);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // Closes the process-name element first, then CrashReport.
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.Close();
                }
            }
            catch (Exception)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }


            // State is checked again because ADP_Close on another thread, or the polling thread,
            // may have changed it while the file was being written.
            if (!m_bgetMsgListening)
            {
                return ADP_RET_CODE.ADP_NOT_INITIALIZED;
            }

            if (m_lastResponse != ADP_RET_CODE.ADP_SUCCESS)
            {
                //some error happened during initialization (such as timeout, disconnection, etc.)
                return m_lastResponse;
            }

            //send request to dispatcher.
            string strSessionID = ProxySendCrashReportReq(_crash_report_dir);
            if (strSessionID == null)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }

            // A reply other than ADP_SUCCESS replaces ret_code, so it takes precedence over
            // ADP_ERR_DATA_TOO_BIG.
            ADP_RET_CODE status = getSessionResponse(strSessionID);

            if (status != ADP_RET_CODE.ADP_SUCCESS)
            {
                ret_code = status;
            }

            return ret_code;
        }

#region private
        /// <summary>
        /// Opens a dispatcher session and keeps its token. An unreachable endpoint is reported as
        /// ADP_NOT_AVAILABLE. Any other exception, including a reply whose Response is null, is
        /// reported as ADP_FAILURE.
        /// </summary>
        ADP_RET_CODE ProxyBeginSession()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;
            try
            {
                if (m_dispatcher_client != null)
                {
                    BeginSessionResponse response = m_dispatcher_client.BeginSession();
                    this.m_tokenCurrentApp = response.Response.Token;
                }
                else
                {
                    retCode = ADP_RET_CODE.ADP_FAILURE;
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                retCode = ADP_RET_CODE.ADP_NOT_AVAILABLE;
            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            return retCode;
        }

        /// <summary>
        /// Sends the stored token back to end the session. The reply is not inspected, so only
        /// exceptions produce a non-success code.
        /// </summary>
        ADP_RET_CODE ProxyEndSession()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;
            try
            {
                if (m_dispatcher_client != null)
                {
                    EndSession request = new EndSession();
                    TokenType requestToken = new TokenType();
                    requestToken.Token = this.m_tokenCurrentApp;
                    request.Request = requestToken;
                    m_dispatcher_client.EndSession(request);
                }
                else
                {
                    retCode = ADP_RET_CODE.ADP_FAILURE;
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                retCode = ADP_RET_CODE.ADP_NOT_AVAILABLE;
            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            return retCode;
        }

        /// <summary>
        /// The topic is the fixed prefix with the session token appended, so it differs per token.
        /// A missing Response or a non-zero ErrorCode counts as ADP_FAILURE.
        /// </summary>
        ADP_RET_CODE ProxySubscribeTopic()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            SubscribeTopic request = new SubscribeTopic();
            SubscriptionType requestSubcriptionTopic = new SubscriptionType();

            requestSubcriptionTopic.Token = m_tokenCurrentApp;
            requestSubcriptionTopic.Topic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;

            request.Request = requestSubcriptionTopic;

            try
            {
                SubscribeTopicResponse response = m_dispatcher_client.SubscribeTopic(request);
                if (response.Response == null || response.Response.ErrorCode != 0)
                {
                    retCode = ADP_RET_CODE.ADP_FAILURE;
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                retCode = ADP_RET_CODE.ADP_NOT_AVAILABLE;
            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            return retCode;

        }

        /// <summary>
        /// Must build exactly the topic string used in ProxySubscribeTopic, so both keep the same
        /// prefix-plus-token form.
        /// </summary>
        ADP_RET_CODE ProxyUnsubscribeTopic()
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            UnsubscribeTopic request = new UnsubscribeTopic();
            SubscriptionType requestSubcriptionTopic = new SubscriptionType();

            requestSubcriptionTopic.Token = m_tokenCurrentApp;
            requestSubcriptionTopic.Topic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
            request.Request = requestSubcriptionTopic;

            try
            {
                UnsubscribeTopicResponse response = m_dispatcher_client.UnsubscribeTopic(request);
                if (response.Response == null || response.Response.ErrorCode != 0)
                {
                    retCode = ADP_RET_CODE.ADP_FAILURE;
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                retCode = ADP_RET_CODE.ADP_NOT_AVAILABLE;
            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            return retCode;

        }

        /// <summary>
        /// Each send method fills a LocalMessageType the same way: target topic, message type,
        /// token, reply topic, priority 1, a fixed MessageId and a fresh SessionId. The SessionId
        /// returned is the key getSessionResponse waits on, and null means the send threw.
        /// </summary>
        string ProxySendServiceStatusReq()
        {
            string sessionID = null;

            try
            {
                LocalMessageType request = new LocalMessageType();

                request.Topic = "target://appstore/service/ApplicationService";
                request.Type = "application_service_status_request";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();


                XmlDocument payload = new XmlDocument();
                // The inner request is wrapped in CDATA so it travels as text under XMLPayload.
                // Replies are read back the same way, through the payload's InnerText in
                // getMessageToQueue.
                payload.LoadXml("<XMLPayload><![CDATA[<applicationServiceStatusReq>"
                    + "<Version>1.1.2</Version>"
                    + "<APILevel>3</APILevel>"
                    + "</applicationServiceStatusReq>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                m_dispatcher_client.SendMessage(request);

                sessionID = request.SessionId;
            }
            catch (Exception)
            {
                sessionID = null;
            }
            return sessionID;
        }

        /// <summary>
        /// Unlike the two authorization sends, this send ignores the SendMessage reply, so only an
        /// exception yields null.
        /// </summary>
        string ProxySendApplicationBeginEventReq()
        {
            string sessionID = null;
            try
            {
                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "application_begin_set";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();


                XmlDocument payload = new XmlDocument();
                // Uses the application ID recorded by the last authorization request, not a
                // parameter.
                payload.LoadXml("<XMLPayload><![CDATA[<applicationBeginSet>"
                    + "<Version>1.1.2</Version>"
                    + "<ApplicationUUID>" + m_currentAppID + "</ApplicationUUID>"
                    + "</applicationBeginSet>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                m_dispatcher_client.SendMessage(request);

                sessionID = request.SessionId;
            }
            catch (System.Exception)
            {
                sessionID = null;
            }
            return sessionID;
        }


        /// <summary>
        /// Reports completion for the same stored application ID, always with ExitCode 0.
        /// </summary>
        string ProxySendApplicationEndEventReq()
        {
            string sessionID = null;
            try
            {
                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "application_completion_set";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();


                XmlDocument payload = new XmlDocument();
                payload.LoadXml("<XMLPayload><![CDATA[<applicationCompletionSet>"
                    + "<Version>1.1.2</Version>"
                    + "<ApplicationUUID>" + m_currentAppID + "</ApplicationUUID>"
                    + "<ExitCode>0</ExitCode>"
                    + "</applicationCompletionSet>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                m_dispatcher_client.SendMessage(request);

                sessionID = request.SessionId;
            }
            catch (System.Exception)
            {
                sessionID = null;
            }
            return sessionID;
        }

        /// <summary>
        /// Stores appID first, because validateAppAuthorizationResponse compares the reply's
        /// ApplicationGUID against m_currentAppID. A non-zero ErrorCode in the SendMessage reply,
        /// or any exception, returns null, so the caller reports ADP_FAILURE without waiting.
        /// </summary>
        string ProxySendAppAuthorizationReq(string appID)
        {
            try
            {
                m_currentAppID = appID;

                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "application_authorization_request";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();

                XmlDocument payload = new XmlDocument();
                payload.LoadXml("<XMLPayload><![CDATA[<applicationAuthorizationReq>"
                    + "<Version>1.1.2</Version>"
                    + "<ApplicationUUID>" + m_currentAppID + "</ApplicationUUID>"
                    + "</applicationAuthorizationReq>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                DispatcherErrorCodeType response = m_dispatcher_client.SendMessage(request);
                if (response.ErrorCode != 0)
                {
                    return null;
                }

                return request.SessionId;
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Stores both IDs for validateCompAuthorizationResponse to compare. The payload uses the
        /// parameters, which equal the stored values at this point.
        /// </summary>
        string ProxySendCompAuthorizationReq(string appID, string compID)
        {
            try
            {
                m_currentAppID = appID;
                m_currentCompID = compID;
                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "component_authorization_request";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();

                XmlDocument payload = new XmlDocument();
                payload.LoadXml("<XMLPayload><![CDATA[<componentAuthorizationRes>"
                    + "<Version>1.1.2</Version>"
                    + "<ApplicationUUID>" + appID + "</ApplicationUUID>"
                    + "<ComponentUUID>" + compID + "</ComponentUUID>"
                    + "</componentAuthorizationRes>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                DispatcherErrorCodeType response = m_dispatcher_client.SendMessage(request);
                if (response.ErrorCode != 0)
                {
                    return null;
                }

                return request.SessionId;
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Sends both the current and the target application ID. As with the event sends, the
        /// SendMessage reply is not checked.
        /// </summary>
        string ProxySendInAppUpgradeReq(string targetAppId)
        {
            string sessionID = null;
            try
            {
                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "inapp_upgrade_request";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();

                XmlDocument payload = new XmlDocument();
                payload.LoadXml("<XMLPayload><![CDATA[<inappUpgradeReq>"
                    + "<Version>1.1.2</Version>"
                    + "<CurrentApplicationUUID>" + m_currentAppID + "</CurrentApplicationUUID>"
                    + "<TargetApplicationUUID>" + targetAppId + "</TargetApplicationUUID>"
                    + "</inappUpgradeReq>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                m_dispatcher_client.SendMessage(request);

                sessionID = request.SessionId;
            }
            catch (System.Exception)
            {
                sessionID = null;
            }
            return sessionID;
        }

        /// <summary>
        /// Polls about every 20 ms plus the GetMessage round trip, overwriting m_lastResponse each
        /// time. It ends when ADP_Close clears m_bgetMsgListening or when Abort interrupts it.
        /// </summary>
        void threadGetMessageQueue()
        {
            while (m_bgetMsgListening)
            {
                Thread.Sleep(20);
                m_lastResponse = getMessageToQueue();
            }
        }

        /// <summary>
        /// Fetches at most one message per call for the session token. A timeout is treated as
        /// ADP_SUCCESS, so a quiet poll sets no error in m_lastResponse. A null reply or one
        /// without a payload returns ADP_FAILURE, and an unreachable endpoint returns
        /// ADP_NOT_AVAILABLE.
        /// </summary>
        ADP_RET_CODE getMessageToQueue()
        {
            try
            {
                TokenType request = new TokenType();
                request.Token = m_tokenCurrentApp;
                LocalMessageType response = m_dispatcher_client.GetMessage(request);
                if (response != null && response.Payload != null)
                {
                    // Only the list append runs inside the lock; the network call stays outside
                    // it, so getSessionResponse is not blocked while it runs.
                    lock (m_lockMsgQueue)
                    {
                        LocalMessageType_s msg = new LocalMessageType_s();
                        msg.SessionID = response.SessionId;
                        msg.MessageType = response.Type;
                        msg.PayloadXML = response.Payload.InnerText;
                        m_msgQeue.Add(msg);
                    }
                    return ADP_RET_CODE.ADP_SUCCESS;
                }
                return ADP_RET_CODE.ADP_FAILURE;
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                return ADP_RET_CODE.ADP_NOT_AVAILABLE;
            }
            catch (TimeoutException)
            {
                return ADP_RET_CODE.ADP_SUCCESS;
            }
            catch (System.Exception)
            {
                return ADP_RET_CODE.ADP_FAILURE;
            }
        }

        /// <summary>
        /// Scans the queue under the lock for the first message whose SessionID equals sessionID,
        /// then removes it and stops. Otherwise it sleeps 100 ms and scans again, up to m_nRetryMax
        /// times; with the default 300 that is about 30 seconds before ADP_TIMEOUT. A found reply
        /// is validated by its message type: three types have validators, and a reply of any other
        /// type keeps the initial ADP_FAILURE.
        /// </summary>
        ADP_RET_CODE getSessionResponse(string sessionID)
        {
            string msgType = "";
            string payload = "";
            Boolean find = false;

            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_FAILURE;

            //check if there is any msg matching the sessionID in the dictionary
            int ii = 0;
            do
            {
                lock (m_lockMsgQueue)
                {
                    foreach (LocalMessageType_s msg in m_msgQeue)
                        if (String.Compare(sessionID, msg.SessionID) == 0)
                        {
                            find = true;
                            msgType = msg.MessageType;
                            payload = msg.PayloadXML;
                            // Removing inside the foreach works only because the break follows at
                            // once; continuing the enumeration after Remove would throw.
                            m_msgQeue.Remove(msg);
                            break;
                        }
                }

                if (!find)
                {
                    // The sleep happens outside the lock so the polling thread can add messages in
                    // the meantime.
                    System.Threading.Thread.Sleep(100);
                }
                ii++;
            } while (!find && ii < m_nRetryMax);

            if (find)
            {
                if (String.Compare(msgType, "application_authorization_response") == 0)
                {
                    retCode = validateAppAuthorizationResponse(payload);
                }
                else if (String.Compare(msgType, "component_authorization_response") == 0)
                {
                    retCode = validateCompAuthorizationResponse(payload);
                }
                else if (String.Compare(msgType, "application_service_status_response") == 0)
                {
                    retCode = validateAppStatusResponse(payload);
                }
            }
            else
            {
                retCode = ADP_RET_CODE.ADP_TIMEOUT;
            }

            return retCode;
        }

        /// <summary>
        /// Expects the reply text to be an applicationServiceStatus element whose first child is an
        /// integer Status. Status 0 maps to ADP_SUCCESS and 1 to ADP_INCOMPATIBLE_VERSION. Any
        /// other number, a non-integer or a different shape maps to ADP_FAILURE.
        /// </summary>
        ADP_RET_CODE validateAppStatusResponse(string xmlString)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_FAILURE;
            TextReader txtReader = new StringReader(xmlString);
            XmlReader xmlReader = XmlReader.Create(txtReader);

            try
            {
                xmlReader.ReadStartElement("applicationServiceStatus");
                Int32 status = xmlReader.ReadElementContentAsInt("Status", "");
                xmlReader.ReadEndElement();

                if (status == 0) //success
                {
                    retCode = ADP_RET_CODE.ADP_SUCCESS;
                }
                else if (status == 1) //incompatible version
                {
                    retCode = ADP_RET_CODE.ADP_INCOMPATIBLE_VERSION;
                }
                else
                {
                    retCode = ADP_RET_CODE.ADP_FAILURE;
                }
            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }
            // The readers are closed after the try, so they are closed on the failure path as
            // well.
            xmlReader.Close();
            txtReader.Close();

            return retCode;
        }


        /// <summary>
        /// Requires, in order, a valid signature, a valid certificate, an ApplicationGUID equal to
        /// m_currentAppID and not empty, and a non-empty Expires that Utilities.IsExpired does not
        /// flag. Passing every check returns ADP_AUTHORIZED and sets m_bAuthorized; an expired date
        /// returns ADP_AUTHORIZATION_EXPIRED, and other failed checks ADP_NOT_AUTHORIZED. A missing
        /// GUID or Expires element makes the indexer return null, so InnerXml throws and the result
        /// is ADP_FAILURE.
        /// </summary>
        ADP_RET_CODE validateAppAuthorizationResponse(string xmlString)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_FAILURE;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null XmlResolver stops LoadXml from fetching external DTDs or entities
                // referenced by the reply.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlString);

                //validate the sinature.
                if (Utilities.IsSignatureValid(xmlDoc))
                {
                    bool isCertValid = Utilities.IsCertificateValid(xmlDoc);
                    if (isCertValid)
                    {
                        retCode = ADP_RET_CODE.ADP_SUCCESS;
                    }
                    else
                    {
                        retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                    }
                }
                else
                {
                    retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                }

                // ADP_SUCCESS here only means both signature checks passed; it is always replaced
                // by one of the codes below or by the catch.
                if (retCode == ADP_RET_CODE.ADP_SUCCESS)
                {
                    XmlNodeList appid = xmlDoc.GetElementsByTagName("ApplicationGUID");

                    //in the message, we have the authoried appID. and we need to verify if it's the same as requested as well.
                    string ret_appID = appid[0].InnerXml;

                    // String.Compare without options is case-sensitive, so an ID that differs only
                    // in letter case is rejected.
                    if (String.Compare(m_currentAppID, ret_appID) != 0 || ret_appID.Length == 0)
                    {
                        retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                    }
                    else
                    {
                        XmlNodeList expire = xmlDoc.GetElementsByTagName("Expires");
                        string expireDate = expire[0].InnerXml;

                        // An empty Expires element is rejected as ADP_NOT_AUTHORIZED before
                        // IsExpired is called.
                        if (String.Compare(expireDate, "") == 0)
                        {
                            retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                        }
                        else
                        {
                            bool isExpired = Utilities.IsExpired(expireDate);
                            if (isExpired)
                            {
                                retCode = ADP_RET_CODE.ADP_AUTHORIZATION_EXPIRED;
                            }
                            else
                            {
                                retCode = ADP_RET_CODE.ADP_AUTHORIZED;

                                //verfy succcssful, so we know the App is authorized
                                m_bAuthorized = true;
                            }
                        }
                    }
                }

            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }

            return retCode;
        }

        /// <summary>
        /// Runs the same checks as validateAppAuthorizationResponse, plus a ComponentGUID that must
        /// equal m_currentCompID and not be empty. A successful component check sets the same
        /// m_bAuthorized flag, so on its own it enables the begin, end, upgrade and crash calls.
        /// </summary>
        ADP_RET_CODE validateCompAuthorizationResponse(string xmlString)
        {
            ADP_RET_CODE retCode = ADP_RET_CODE.ADP_SUCCESS;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlString);

                //validate the sinature.
                if (Utilities.IsSignatureValid(xmlDoc))
                {
                    bool isCertValid = Utilities.IsCertificateValid(xmlDoc);
                    if (isCertValid)
                    {
                        retCode = ADP_RET_CODE.ADP_SUCCESS;
                    }
                    else
                    {
                        retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                    }
                }
                else
                {
                    retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                }

                if (retCode == ADP_RET_CODE.ADP_SUCCESS)
                {
                    XmlNodeList appid = xmlDoc.GetElementsByTagName("ApplicationGUID");
                    //in the message, we have the authorized appID. and we need to verify if it's the same as requested as well.
                    string ret_appID = appid[0].InnerXml;

                    XmlNodeList compid = xmlDoc.GetElementsByTagName("ComponentGUID");
                    //in the message, we have the authorized compID. and we need to verify if it's the same as requested as well.
                    string ret_compID = compid[0].InnerXml;

                    // All four conditions must hold, and an empty GUID is rejected even when the
                    // stored ID is also empty.
                    if (String.Compare(m_currentAppID, ret_appID) != 0 || ret_appID.Length == 0 ||
                        String.Compare(m_currentCompID, ret_compID) != 0 || ret_compID.Length == 0)
                    {
                        retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                    }
                    else
                    {
                        XmlNodeList expire = xmlDoc.GetElementsByTagName("Expires");
                        string expireDate = expire[0].InnerXml;

                        if (String.Compare(expireDate, "") == 0)
                        {
                            retCode = ADP_RET_CODE.ADP_NOT_AUTHORIZED;
                        }
                        else
                        {
                            bool isExpired = Utilities.IsExpired(expireDate);
                            if (isExpired)
                            {
                                retCode = ADP_RET_CODE.ADP_AUTHORIZATION_EXPIRED;
                            }
                            else
                            {
                                retCode = ADP_RET_CODE.ADP_AUTHORIZED;

                                //verfy succcssful, so we know the component is authorized
                                m_bAuthorized = true;
                            }
                        }
                    }
                }

            }
            catch (System.Exception)
            {
                retCode = ADP_RET_CODE.ADP_FAILURE;
            }

            return retCode;
        }

        /// <summary>
        /// Tells the dispatcher where the crash file is. The full file path passed in by
        /// ADP_ReportCrash is placed in CrashInfoDirectoryPath unchanged, together with NativeFlag
        /// 0.
        /// </summary>
        string ProxySendCrashReportReq(string _crash_report_path)
        {
            string sessionID = null;
            try
            {
                LocalMessageType request = new LocalMessageType();
                request.Topic = "target://appstore/service/ApplicationService_3";
                request.Type = "crash_report_set";
                request.Token = m_tokenCurrentApp;
                request.ReplyTopic = "target://Appstore/service/ApplicationLibrary" + m_tokenCurrentApp;
                request.Priority = 1;
                request.MessageId = "12345678-9012-3456-7890-123456789012";
                request.SessionId = Utilities.GetRandomID();
                

                XmlDocument payload = new XmlDocument();
                payload.LoadXml("<XMLPayload><![CDATA[<crashReportSet>"
                    + "<Version>1.1.2</Version>"
                    + "<ApplicationUUID>" + m_currentAppID + "</ApplicationUUID>"
                    + "<CrashInfoDirectoryPath>" + _crash_report_path + "</CrashInfoDirectoryPath>"
                    + "<NativeFlag>0</NativeFlag>"
                    + "</crashReportSet>]]></XMLPayload>");
                request.Payload = payload.DocumentElement;

                m_dispatcher_client.SendMessage(request);

                sessionID = request.SessionId;
            }
            catch (System.Exception)
            {
                sessionID = null;
            }
            return sessionID;
        }

#endregion
    }
}
