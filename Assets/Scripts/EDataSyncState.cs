/// <summary>
/// Lists four synchronization states: not started, syncing, failed and done.
/// </summary>
public enum EDataSyncState
{
	Not,
	Syncing,
	Fail,
	Done
}
