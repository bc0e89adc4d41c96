namespace rnp2to191
{
	// L'Ecuyer's combined multiple recursive generator MRG32k3a, of period about 2^191.
	// Each triple holds the last three values of one component, oldest first.
	internal struct RNP2to191
	{
		public long s10;

		public long s11;

		public long s12;

		public long s20;

		public long s21;

		public long s22;
	}
}
