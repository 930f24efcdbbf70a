/*
 * Two key-generation choices, Random and Static, pinned to values 0 and 1.
 */
namespace Mono.Security.Cryptography {
	public enum DHKeyGeneration {
		Random = 0,
		Static = 1
	}
}
