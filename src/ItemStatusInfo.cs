/// <summary>
/// Groups an item's name with lock and new flags, all private.
/// </summary>
public class ItemStatusInfo{
	string itemName; // id
	bool isLock;
	bool isNew;
}
