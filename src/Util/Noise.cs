/*
 * Smooth 3D gradient noise (Perlin's improved noise) scaled to about 0..1. The permutation table
 * is a fixed shuffle, so the same point always gives the same value. Points are sampled off the
 * lattice, so a line along one axis (as PerlinShake reads) still varies smoothly.
 */
namespace Util
{
	public static class Noise
	{
		private static readonly int[] _perm = BuildPermutation();

		public static float GetNoise(float x, float y, float z)
		{
			x += 0.37f; y += 0.61f; z += 0.83f;
			int xi = (int)System.Math.Floor(x), yi = (int)System.Math.Floor(y), zi = (int)System.Math.Floor(z);
			x -= xi; y -= yi; z -= zi;
			xi &= 255; yi &= 255; zi &= 255;
			float u = Fade(x), v = Fade(y), w = Fade(z);
			int a = _perm[xi] + yi, aa = _perm[a] + zi, ab = _perm[a + 1] + zi;
			int b = _perm[xi + 1] + yi, ba = _perm[b] + zi, bb = _perm[b + 1] + zi;
			float n = Lerp(w,
				Lerp(v, Lerp(u, Grad(_perm[aa], x, y, z), Grad(_perm[ba], x - 1, y, z)),
					Lerp(u, Grad(_perm[ab], x, y - 1, z), Grad(_perm[bb], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(_perm[aa + 1], x, y, z - 1), Grad(_perm[ba + 1], x - 1, y, z - 1)),
					Lerp(u, Grad(_perm[ab + 1], x, y - 1, z - 1), Grad(_perm[bb + 1], x - 1, y - 1, z - 1))));
			return (n + 1f) * 0.5f;
		}

		private static float Fade(float t)
		{
			return t * t * t * (t * (t * 6f - 15f) + 10f);
		}

		private static float Lerp(float t, float a, float b)
		{
			return a + t * (b - a);
		}

		private static float Grad(int hash, float x, float y, float z)
		{
			int h = hash & 15;
			float u = h < 8 ? x : y;
			float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}

		private static int[] BuildPermutation()
		{
			var p = new int[512];
			for (int i = 0; i < 256; i++)
			{
				p[i] = i;
			}
			var random = new System.Random(1234);
			for (int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				int swap = p[i]; p[i] = p[j]; p[j] = swap;
			}
			for (int i = 0; i < 256; i++)
			{
				p[256 + i] = p[i];
			}
			return p;
		}
	}
}
