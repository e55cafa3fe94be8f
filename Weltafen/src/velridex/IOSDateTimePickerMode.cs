/*
 * Picker mode values are set explicitly: Time is 1 and Date is 2.
 */
using UnityEngine;
namespace velridex {
public enum IOSDateTimePickerMode {
	Time = 1,
	Date = 2
}
}
