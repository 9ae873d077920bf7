// Stand-in for the haptic feedback plug-in (a device): Impact does nothing here.
namespace TapticPlugin
{
	public enum ImpactFeedback { Light, Medium, Heavy }

	public static class TapticManager
	{
		public static void Impact(ImpactFeedback feedback) { }
	}
}
