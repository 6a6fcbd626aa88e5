using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

/// <summary>
/// The AppUp Services Manager's dispatcher: sessions, topic subscriptions and messages.
/// </summary>
[ServiceContract(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public interface DispatcherProxy
{
	[OperationContract]
	BeginSessionResponse BeginSession();

	[OperationContract]
	void EndSession(EndSession request);

	[OperationContract]
	SubscribeTopicResponse SubscribeTopic(SubscribeTopic request);

	[OperationContract]
	UnsubscribeTopicResponse UnsubscribeTopic(UnsubscribeTopic request);

	[OperationContract]
	DispatcherErrorCodeType SendMessage(LocalMessageType request);

	[OperationContract]
	LocalMessageType GetMessage(TokenType request);
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class BeginSessionResponse
{
	public TokenType Response;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class EndSession
{
	public TokenType Request;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class SubscribeTopic
{
	public SubscriptionType Request;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class SubscribeTopicResponse
{
	public DispatcherErrorCodeType Response;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class UnsubscribeTopic
{
	public SubscriptionType Request;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class UnsubscribeTopicResponse
{
	public DispatcherErrorCodeType Response;
}

[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
public class LocalMessageType
{
	public string Topic;
	public string Type;
	public string Token;
	public string ReplyTopic;
	public int Priority;
	public string MessageId;
	public string SessionId;
	public XmlElement Payload;
}

public class DispatcherProxyClient : ClientBase<DispatcherProxy>, DispatcherProxy
{
	public DispatcherProxyClient(Binding binding, EndpointAddress remoteAddress)
		: base(binding, remoteAddress)
	{
	}

	public BeginSessionResponse BeginSession()
	{
		return Channel.BeginSession();
	}

	public void EndSession(EndSession request)
	{
		Channel.EndSession(request);
	}

	public SubscribeTopicResponse SubscribeTopic(SubscribeTopic request)
	{
		return Channel.SubscribeTopic(request);
	}

	public UnsubscribeTopicResponse UnsubscribeTopic(UnsubscribeTopic request)
	{
		return Channel.UnsubscribeTopic(request);
	}

	public DispatcherErrorCodeType SendMessage(LocalMessageType request)
	{
		return Channel.SendMessage(request);
	}

	public LocalMessageType GetMessage(TokenType request)
	{
		return Channel.GetMessage(request);
	}
}
