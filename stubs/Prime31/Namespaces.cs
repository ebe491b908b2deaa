// Stand-in for the other Prime31 namespaces the game imports without using anything from them; they hold no public types.
namespace Com.Prime31 { internal static class Prime31Namespace { } }
namespace prime31 { internal static class Prime31Namespace { } }
namespace net.usersource.P31 { internal static class P31Namespace { } }
