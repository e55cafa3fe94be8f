/*
 * Serializable result holding two JSONAgreement values, weltafenAgreement and gameAgreement.
 */
using System;
namespace Weltafen {
[Serializable]
public struct JSONResultAgreements {
	public JSONAgreement weltafenAgreement;
	public JSONAgreement gameAgreement;
}
}
