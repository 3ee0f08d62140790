// Stand-in for the Tapjoy ad SDK: src only says `using Tapjoy;`, so only the namespace exists.
namespace Tapjoy
{
	internal static class TapjoyNamespace
	{
		internal const string Sdk = "Tapjoy (stand-in: not used)";
	}
}
