/*
 * Pins the seeded generator's first three uniforms to fixed values, and checks that 100,000
 * normals have a sample mean near 0 and a mean square near 1.
 */
namespace Sampling2Vars.Tests
{
	using rnp2to191;
	using Xunit;

	public unsafe class GeneratorTests
	{
		[Fact]
		public void UniformsFollowMrg32k3aFromTheSeed()
		{
			RNP2to191 generator;
			RNP2to191* rn = NativeMethods.InitializeGenerator(&generator);
			Assert.Equal(0.1270111220, NativeMethods.Uniform(rn), 9);
			Assert.Equal(0.3185275654, NativeMethods.Uniform(rn), 9);
			Assert.Equal(0.3091860156, NativeMethods.Uniform(rn), 9);
		}

		[Fact]
		public void NormalsHaveMeanZeroAndVarianceOne()
		{
			RNP2to191 generator;
			RNP2to191* rn = NativeMethods.InitializeGenerator(&generator);
			double sum = 0.0;
			double squares = 0.0;
			for (int i = 0; i < 100000; i++)
			{
				double x = NativeMethods.Normal(rn);
				sum += x;
				squares += x * x;
			}
			// With 100,000 draws the sample mean's standard error is about 1/316, or 0.003, so the
			// ±0.02 bound leaves a wide margin.
			Assert.InRange(sum / 100000, -0.02, 0.02);
			Assert.InRange(squares / 100000, 0.97, 1.03);
		}
	}
}
