// Licence-server stand-in (not Intel's code): plays the AppUp Services Manager's dispatcher that
// AdpLibrary's Core talks to, over BasicHttpBinding at http://127.0.0.1:PORT/DispatcherProxy.
// It opens sessions and subscriptions, answers the service-status request as available and every
// authorization request with an unsigned token, which Core's signature and certificate checks refuse.
// It never authorizes anything.
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;

public class ServicesManagerStandIn : DispatcherProxy
{
	private const string Namespace = "http://Intel.ServicesManager.ServiceContracts";
	private readonly Dictionary<string, Queue<LocalMessageType>> queues = new Dictionary<string, Queue<LocalMessageType>>();
	private readonly HttpListener listener = new HttpListener();
	private bool stopped;

	/// <summary>
	/// Serves the contract on its own HttpListener, a thread a call, since Mono's ServiceHost
	/// handles one call at a time and GetMessage waits while SendMessage must go through.
	/// </summary>
	public static ServicesManagerStandIn Start(int port)
	{
		ServicesManagerStandIn standIn = new ServicesManagerStandIn();
		standIn.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/DispatcherProxy/", port));
		standIn.listener.Start();
		new Thread(standIn.Listen) { IsBackground = true }.Start();
		return standIn;
	}

	public void Stop()
	{
		lock (queues)
		{
			stopped = true;
			Monitor.PulseAll(queues);
		}
		listener.Close();
	}

	private void Listen()
	{
		try
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
			}
		}
		catch (Exception)
		{
			// the listener was closed
		}
	}

	/// <summary>
	/// Reads the SOAP call, its parameters as the WCF client's DataContractSerializer writes them,
	/// and writes back the result under the name {operation}Result.
	/// </summary>
	private void Answer(HttpListenerContext context)
	{
		try
		{
			XmlDocument envelope = new XmlDocument();
			envelope.Load(context.Request.InputStream);
			XmlElement call = (XmlElement)envelope.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
			MethodInfo operation = typeof(DispatcherProxy).GetMethod(call.LocalName);
			ParameterInfo[] parameters = operation.GetParameters();
			object[] arguments = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				XmlElement argument = call[parameters[i].Name, Namespace];
				arguments[i] = new DataContractSerializer(parameters[i].ParameterType, parameters[i].Name, Namespace)
					.ReadObject(new XmlNodeReader(argument));
			}
			object result = operation.Invoke(this, arguments);
			context.Response.ContentType = "text/xml; charset=utf-8";
			using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream))
			{
				writer.WriteStartElement("s", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
				writer.WriteStartElement("s", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
				writer.WriteStartElement(call.LocalName + "Response", Namespace);
				if (operation.ReturnType != typeof(void))
				{
					new DataContractSerializer(operation.ReturnType, call.LocalName + "Result", Namespace).WriteObject(writer, result);
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			context.Response.StatusCode = 500;
		}
		context.Response.Close();
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8888;
		Start(port);
		Console.WriteLine("AppUp Services Manager stand-in on http://127.0.0.1:{0}/DispatcherProxy; Enter stops it.", port);
		if (Console.ReadLine() == null)
		{
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public BeginSessionResponse BeginSession()
	{
		TokenType token = new TokenType();
		token.Token = Guid.NewGuid().ToString();
		lock (queues)
		{
			queues[token.Token] = new Queue<LocalMessageType>();
		}
		BeginSessionResponse response = new BeginSessionResponse();
		response.Response = token;
		return response;
	}

	public void EndSession(EndSession request)
	{
		lock (queues)
		{
			queues.Remove(request.Request.Token);
			Monitor.PulseAll(queues);
		}
	}

	private DispatcherErrorCodeType ErrorCode(string token)
	{
		DispatcherErrorCodeType code = new DispatcherErrorCodeType();
		lock (queues)
		{
			code.ErrorCode = token != null && queues.ContainsKey(token) ? 0 : 1;
		}
		return code;
	}

	public SubscribeTopicResponse SubscribeTopic(SubscribeTopic request)
	{
		SubscribeTopicResponse response = new SubscribeTopicResponse();
		response.Response = ErrorCode(request.Request.Token);
		return response;
	}

	public UnsubscribeTopicResponse UnsubscribeTopic(UnsubscribeTopic request)
	{
		UnsubscribeTopicResponse response = new UnsubscribeTopicResponse();
		response.Response = ErrorCode(request.Request.Token);
		return response;
	}

	public DispatcherErrorCodeType SendMessage(LocalMessageType request)
	{
		DispatcherErrorCodeType code = ErrorCode(request.Token);
		if (code.ErrorCode != 0)
		{
			return code;
		}
		XmlDocument payload = new XmlDocument();
		payload.LoadXml(request.Payload.InnerText);
		if (request.Type == "application_service_status_request")
		{
			Reply(request, "application_service_status_response",
				"<applicationServiceStatus><Status>0</Status></applicationServiceStatus>");
		}
		else if (request.Type == "application_authorization_request" || request.Type == "component_authorization_request")
		{
			// An unsigned token: no Signature, no certificate.
			XmlNodeList id = payload.GetElementsByTagName("ApplicationUUID");
			Reply(request, request.Type.Replace("_request", "_response"), "<ApplicationToken><ApplicationGUID>"
				+ (id.Count > 0 ? id[0].InnerText : "") + "</ApplicationGUID><Expires>"
				+ DateTime.UtcNow.AddDays(1).ToString("s") + "</Expires></ApplicationToken>");
		}
		return code;
	}

	private void Reply(LocalMessageType request, string type, string payloadXml)
	{
		XmlDocument payload = new XmlDocument();
		payload.LoadXml("<XMLPayload><![CDATA[" + payloadXml + "]]></XMLPayload>");
		LocalMessageType reply = new LocalMessageType();
		reply.Topic = request.ReplyTopic;
		reply.Type = type;
		reply.Token = request.Token;
		reply.Priority = request.Priority;
		reply.MessageId = request.MessageId;
		reply.SessionId = request.SessionId;
		reply.Payload = payload.DocumentElement;
		lock (queues)
		{
			queues[request.Token].Enqueue(reply);
			Monitor.PulseAll(queues);
		}
	}

	/// <summary>
	/// Waits for the next answer of the session; null once the session or the stand-in has ended.
	/// </summary>
	public LocalMessageType GetMessage(TokenType request)
	{
		lock (queues)
		{
			Queue<LocalMessageType> queue;
			while (!stopped && queues.TryGetValue(request.Token, out queue))
			{
				if (queue.Count > 0)
				{
					return queue.Dequeue();
				}
				Monitor.Wait(queues);
			}
			return null;
		}
	}
}
