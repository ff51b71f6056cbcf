/// <summary>
/// UI event names for EventDispatcher.
/// </summary>
public static class UIEvent
{
	// 金币变化，参数为新的金币总数
	public const string MoneyChange = "UIEvent.MoneyChange";
}
