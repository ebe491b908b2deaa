// The server stand-in's machine content bundles, GET /api/content/<game data path>/v<version>/<machine>.unity3d,
// answered for any machine with a small description of the bundle (the content itself is not here).
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		object Content(string method, string[] path, ref int status)
		{
			if (method != "GET" || path.Length != 5 || !path[3].StartsWith("v") || !path[4].EndsWith(".unity3d"))
			{
				status = 404;
				return new Dictionary<string, object> { { "error", "no content " + string.Join("/", path) } };
			}
			return new Dictionary<string, object> { { "bundle", path[4].Substring(0, path[4].Length - ".unity3d".Length) }, { "game", path[2] }, { "version", path[3].Substring(1) } };
		}
	}
}
