/*
 * Checks three static helpers on Global. IsInt32 accepts only text that parses to a whole number
 * within Int32, DeleteExtraDelimiters reduces commas, quotes and runs of spaces to single inner
 * spaces, and SetPriority maps the values -2 to 2 onto thread priorities and records the value in
 * Global.pri.
 */
using System.Threading;
using Xunit;

namespace MyNamespace.Tests
{
	public class GlobalTests
	{
		[Fact]
		public void IsInt32AcceptsOnlyWholeNumbersInRange()
		{
			Assert.True(Global.IsInt32("-12"));
			Assert.False(Global.IsInt32(null));
			Assert.False(Global.IsInt32(""));
			Assert.False(Global.IsInt32("1.5"));
			// 2147483648 is one past Int32.MaxValue, so it fails even though it is a whole number.
			Assert.False(Global.IsInt32("2147483648"));
		}

		[Fact]
		public void DeleteExtraDelimitersLeavesSingleSpaces()
		{
			Assert.Equal("", Global.DeleteExtraDelimiters(null));
			Assert.Equal("a b", Global.DeleteExtraDelimiters("a,,b"));
			// Quotes and commas count as delimiters, runs collapse to one space, and the ends are
			// trimmed.
			Assert.Equal("1 x 2", Global.DeleteExtraDelimiters("  1 \"x\"    2 ,"));
			Assert.Equal("", Global.DeleteExtraDelimiters(",\","));
		}

		[Fact]
		public void SetPriorityMapsAndRecordsOutOfRangeAsZero()
		{
			int[] values = { 2, 1, 0, -1, -2 };
			ThreadPriority[] priorities = { ThreadPriority.Highest, ThreadPriority.AboveNormal,
				ThreadPriority.Normal, ThreadPriority.BelowNormal, ThreadPriority.Lowest };
			for (int i = 0; i < values.Length; i++)
			{
				Global.SetPriority(values[i]);
				Assert.Equal(values[i], Global.pri);
				Assert.Equal(priorities[i], Thread.CurrentThread.Priority);
			}
			// 7 is outside -2 to 2, so both the recorded value and the thread fall back to 0 and
			// Normal.
			Global.SetPriority(7);
			Assert.Equal(0, Global.pri);
			Assert.Equal(ThreadPriority.Normal, Thread.CurrentThread.Priority);
		}
	}
}
