using System.Reflection;

[assembly: AssemblyVersion("4.7004.7473.25957")]
