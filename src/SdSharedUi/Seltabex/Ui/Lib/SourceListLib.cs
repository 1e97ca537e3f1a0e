/*
 * Builds a DynamicData SourceList pre-filled with the given items.
 */
using System.Collections.Generic;
using DynamicData;

namespace Seltabex.Ui.Lib {
	public static class SourceListLib<T> {
		public static SourceList<T> CreateFromList(IEnumerable<T> items) {
			var source = new SourceList<T>();
			source.AddRange(items);
			return source;
		}
	}
}
