// Stand-in for Zynga's Zdk: the game imports the Zynga.Zdk namespace without using anything from it, so it holds no public types.
namespace Zynga.Zdk { internal static class ZdkNamespace { } }
