/*
 * Serializable enum of three in-app product kinds: consumable, non-consumable and subscription.
 */
using System;

[Serializable]
public enum IAPProductKind
{
	Consumable,
	NonConsumable,
	Subscription
}
