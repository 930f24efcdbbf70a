/*
 * Holds P, G and X as byte arrays, with X excluded from serialization.
 */
using System;

namespace Mono.Security.Cryptography {
	[Serializable]
	public struct DHParameters {
		public byte[] P;
		public byte[] G;
		[NonSerialized]
		public byte[] X;
	}
}
