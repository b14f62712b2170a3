/*
 * Writes an object's data into a SmartInspect viewer context and returns a context.
 */
using Gurock.SmartInspect;

namespace Common {
	public interface ILogableToCustomViewer {
		InspectorViewerContext Log(InspectorViewerContext context);
	}
}
