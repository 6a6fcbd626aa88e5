[System.Serializable]
[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.2152")]
[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
[System.ComponentModel.DesignerCategory("code")]
public class TokenType
{
	private string tokenField;

	[System.Xml.Serialization.XmlElement(Order = 0)]
	public string Token
	{
		get { return this.tokenField; }
		set { this.tokenField = value; }
	}
}

[System.Serializable]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
[System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.2152")]
public class SubscriptionType
{
	private string tokenField;

	private string topicField;

	[System.Xml.Serialization.XmlElement(Order = 0)]
	public string Token
	{
		get { return this.tokenField; }
		set { this.tokenField = value; }
	}

	[System.Xml.Serialization.XmlElement(Order = 1)]
	public string Topic
	{
		get { return this.topicField; }
		set { this.topicField = value; }
	}
}

[System.Serializable]
[System.Xml.Serialization.XmlType(Namespace = "http://Intel.ServicesManager.ServiceContracts")]
[System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.2152")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class DispatcherErrorCodeType
{
	private int errorCodeField;

	[System.Xml.Serialization.XmlElement(Order = 0)]
	public int ErrorCode
	{
		get { return this.errorCodeField; }
		set { this.errorCodeField = value; }
	}
}
