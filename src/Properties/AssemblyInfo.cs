using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("WhatsMyIP")]
[assembly: AssemblyProduct("WhatsMyIP")]
[assembly: ComVisible(false)]
// Storage.AppGuid and Storage.AssemblyGuid name the program's data folder after this.
[assembly: Guid("5b0f4f3e-8a3c-4d6e-9c1a-2f7e6d4b8a10")]
[assembly: AssemblyVersion("1.0.0.0")]
