using System.Reflection;

// Global.GetAssemblyAttributes reads these. The first word of the title names the
// program's files: AndricaHelp.txt, AndricaRFile.txt, AndricaSnapS.txt.
[assembly: AssemblyTitle("Andrica Conjecture")]
[assembly: AssemblyDescription("Maxima of the Andrica Function - OEIS A084974 to A084977")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Andrica's Conjecture")]
[assembly: AssemblyCopyright("Copyright (C) the program's authors")]
[assembly: AssemblyTrademark("user@mail.example  http://www.primes-home.example/")]
[assembly: AssemblyVersion("1.0.0.0")]
