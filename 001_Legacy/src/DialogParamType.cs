/// <summary>
/// The parameters a dialog can be opened with.
/// </summary>
public enum DialogParamType
{
	Invalid = 0,
	DisplayObjectPrefab,
	PrizeCollectionName,
	Title,
}
