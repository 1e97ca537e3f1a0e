/*
 * Declares Map, an empty class with no members or behavior.
 */
using Diag.Telemetry;

namespace Diag.Collect.Script
{
	class Map
	{
	}
}
