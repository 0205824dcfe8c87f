/*
 * Supplies runtime callbacks that report an empty user ID.
 */
namespace TapjoyUnity
{
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		public override string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
