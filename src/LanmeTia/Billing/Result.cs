/*
 * Outcome of a purchase or an owned-item query. State, item, store token and failure reason are
 * fixed at construction; Signature is set afterwards by implementations that have one.
 */
using UnityEngine;

namespace LanmeTia.Billing
{
	public class Result
	{
		public enum BillingState {
			SUCCESS,
			FAILED
		}
		
		public readonly BillingState State;
		public readonly Item Item;
		public readonly string Token;
		public readonly string Reason;
		public string Signature;

		public bool IsSuccess {
			get { return State == BillingState.SUCCESS;}
		}

		public Result (BillingState state, Item item, string token, string reason)
		{
			State = state;
			Item = item;
			Token = token;
			Reason = reason;
		}
	}
}
