/*
 * Ordered certainty levels, from ExtraLow up to Provable, for primality checks.
 */
namespace Mono.Math.Prime
{
	public enum ConfidenceFactor
	{
		ExtraLow,
		Low,
		Medium,
		High,
		ExtraHigh,
		Provable
	}
}
