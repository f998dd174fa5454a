/*
 * Checks the static prime sieve in NPrimes. Each NPrime(mC) call fills iP from index 1 with the
 * next mC primes, carrying its state across calls. The results are compared against trial
 * division, the snapshot is written and read back, and a table that is too small is made to
 * overflow. Start builds NPrimes twice, first without arguments and then with jLim and qSize.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
	public class NPrimesTests
	{
		private static double[] Primes(int count)
		{
			double[] p = new double[count];
			for (int n = 2, k = 0; k < count; n++)
				if (Enumerable.Range(2, Math.Max(0, (int) Math.Sqrt(n) - 1)).All(d => n % d != 0)) p[k++] = n;
			return p;
		}

		private static double[] Batch(int mC)
		{
			NPrimes.NPrime(mC);
			// iP[0] is skipped because each batch is stored from index 1.
			return NPrimes.iP.Skip(1).Take(mC).ToArray();
		}

		private static void Start(int jLim, int qSize)
		{
			new NPrimes();
			new NPrimes(jLim, qSize);
		}

		[Fact]
		public void SieveGivesThePrimesAcrossSegmentsAndCalls()
		{
			Start(100, 1000);
			// Three batches equal the first 300 primes, so each call continues where the last one
			// ended.
			double[] all = Batch(100).Concat(Batch(100)).Concat(Batch(100)).ToArray();
			Assert.Equal(Primes(300), all);
		}

		[Fact]
		public void SnapShotRestoresTheSieveAndRefusesAnotherJLim()
		{
			// ReadSnapShotNP reports a mismatch into Global.runTextOut, so a box must exist.
			Global.runTextOut = new RichTextBox();
			Start(100, 1000);
			Batch(100);
			MemoryStream saved = new MemoryStream();
			StreamWriter w = new StreamWriter(saved);
			NPrimes.WriteSnapShotNP(w);
			w.Flush();
			// This is the batch that the saved state should produce next.
			double[] next = Batch(100);

			Start(100, 1000);
			Batch(100);
			saved.Position = 0;
			// Restoring into a sieve that has already moved on rewinds it, so the next batch
			// matches the one after the save.
			Assert.True(NPrimes.ReadSnapShotNP(new StreamReader(saved)));
			Assert.Equal(next, Batch(100));

			// jLim 99 differs from the saved j of 100, so the read is refused.
			Start(99, 1000);
			Batch(99);
			saved.Position = 0;
			Assert.False(NPrimes.ReadSnapShotNP(new StreamReader(saved)));
			Assert.Contains("SnapShot j = 100, Should be 99", Global.runTextOut.Text);
		}

		[Fact]
		public void TooSmallPrimeTableOverflows()
		{
			// A qSize of 5 is too small for a batch of 100 primes.
			Start(100, 5);
			Assert.Throws<IndexOutOfRangeException>(() => NPrimes.NPrime(100));
		}
	}
}
