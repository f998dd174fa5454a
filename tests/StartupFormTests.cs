using System.Windows.Forms;
using Xunit;

namespace MyNamespace.Tests
{
	public class StartupFormTests : InTempFolder
	{
		[Fact]
		public void StartShowsTitleAndAssemblyLines()
		{
			StartupForm sf = new StartupForm();
			sf.Show();
			Assert.Equal("Andrica Conjecture - Startup", sf.Text);
			string intro = ((RichTextBox) Get(sf, "richTextIntro")).Text;
			Assert.Contains("Andrica's Conjecture", intro);
			Assert.Contains("Maxima of the Andrica Function", intro);
			Assert.Contains("C# Version 1.0.0.0", intro);
			Assert.Contains("Copyright (C)", intro);
			Assert.Contains("http://www.primes-home.example/", intro);
			Assert.True(intro.IndexOf("http://www.primes-home.example/") < intro.IndexOf("This program computes"));
			Assert.Equal("Andrica", Global.pName);
		}
	}
}
