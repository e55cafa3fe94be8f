/*
 * Serializable enum of five device categories, numbered from zero in declaration order.
 */
using System;
namespace Weltafen {
[Serializable]
public enum DeviceID {
	PHONE_16_9,
	PHONE_16_10,
	PAD_4_3,
	IPHONEX,
	PAD_3_2
}
}
