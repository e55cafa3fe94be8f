/*
 * Helper MonoBehaviour contract that exposes the behaviour, its reliance manager and its reliant
 * connection types, and offers a spawn check and Shutdown.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IGCNHelperMonoBehaviour
{
	MonoBehaviour GetMonoBehaviour();

	SOLBEZOHelperRelianceManager GetRelianceManager();

	List<SOLBEZOConnectionType> GetReliantConnectionTypes();

	bool AlreadySpawned();

	void Shutdown();
}
