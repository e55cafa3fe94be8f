/*
 * Request envelope. The @ before params escapes the C# keyword, so the field is named params.
 */
using System;

[Serializable]
public struct JSONRequestGiphy
{
	public string jsonrpc;

	public string id;

	public string method;

	public JSONParamsGiphy @params;
}
