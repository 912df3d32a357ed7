/*
 * Reports the outcome of one purchase attempt, and isSucceed is true only when resultCode equals
 * PurchaseResultCode.Succeed.
 */
using Vellatix.Json;
using UnityEngine;
using UnityUtils;

namespace Vellatix.Purchase
{
	public class PurchaseResult
	{
		public IPurchase    item;
		public string       payload;
		public PurchaseResultCode resultCode;
		public bool         transactionCompleted;
		public object       platformResult;
		public string       error;

		public bool isSucceed { get { return resultCode == PurchaseResultCode.Succeed; } }
	}
}
