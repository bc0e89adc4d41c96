/*
 * Steps an MRG32k3a generator held in a caller-owned struct, draws standard normals from its
 * uniforms, and deep-copies or frees a myMat element block allocated with @new.
 */
using System;
using myLib;
using rnp2to191;

internal static unsafe partial class NativeMethods
{
	private const long m1 = 4294967087L;

	private const long m2 = 4294944443L;

	internal static RNP2to191* InitializeGenerator(RNP2to191* rn)
	{
		// Seeds both components with 12345; a component whose three values were all zero would
		// stay zero forever.
		rn->s10 = rn->s11 = rn->s12 = 12345L;
		rn->s20 = rn->s21 = rn->s22 = 12345L;
		return rn;
	}

	// A uniform on the open interval (0, 1).
	internal static double Uniform(RNP2to191* rn)
	{
		// States stay below m1, so products stay far below long's range; C# % keeps the dividend's
		// sign, hence the correction.
		long p1 = (1403580L * rn->s11 - 810728L * rn->s10) % m1;
		if (p1 < 0L)
		{
			p1 += m1;
		}
		rn->s10 = rn->s11;
		rn->s11 = rn->s12;
		rn->s12 = p1;
		long p2 = (527612L * rn->s22 - 1370589L * rn->s20) % m2;
		if (p2 < 0L)
		{
			p2 += m2;
		}
		rn->s20 = rn->s21;
		rn->s21 = rn->s22;
		rn->s22 = p2;
		long u = (p1 - p2) % m1;
		// Maps 0 to m1, so u lies in 1..m1 and dividing by m1 + 1 never yields exactly 0 or 1.
		if (u <= 0L)
		{
			u += m1;
		}
		return (double)u / (m1 + 1L);
	}

	// A standard normal by Marsaglia's polar method.
	internal static double Normal(RNP2to191* rn)
	{
		double u;
		double v;
		double s;
		do
		{
			u = 2.0 * NativeMethods.Uniform(rn) - 1.0;
			v = 2.0 * NativeMethods.Uniform(rn) - 1.0;
			s = u * u + v * v;
		}
		while (s >= 1.0 || s == 0.0);
		return u * Math.Sqrt(-2.0 * Math.Log(s) / s);
	}

	// A myMat holds rows (int at 0), columns (int at 4) and a pointer to rows * columns doubles (at 8).
	internal static void CopyConstruct(myMat* target, myMat* source)
	{
		int rows = *(int*)source;
		int columns = *(int*)((byte*)source + 4);
		long size = (long)rows * columns * sizeof(double);
		void* elements = NativeMethods.@new((uint)size);
		Buffer.MemoryCopy(*(void**)((byte*)source + 8), elements, size, size);
		*(int*)target = rows;
		*(int*)((byte*)target + 4) = columns;
		*(void**)((byte*)target + 8) = elements;
	}

	internal static void Destruct(myMat* target)
	{
		NativeMethods.delete(*(void**)((byte*)target + 8));
	}
}
