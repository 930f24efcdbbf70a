/*
 * Callback taking a BigInteger and a ConfidenceFactor, returning a yes-or-no verdict.
 */
namespace Mono.Math.Prime
{
	public delegate bool PrimalityTest (BigInteger bi, ConfidenceFactor confidence);
}
