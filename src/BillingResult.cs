using UnityEngine;

/// <summary>
/// Result of a store purchase; Pending means no final answer has come yet.
/// </summary>
internal enum BillingResult
{
	Pending,
	Successful,
	Failed,
	Cancelled,
}
