/*
 * Names the three billing kinds: consumable, persistent and unknown.
 */
namespace LanmeTia.Billing
{
	public enum BillingType
	{
		CONSUMABLE,
		PERSISTENT,
		UNKNOWN
	}
}
