/// <summary>
/// Gives the fresh item a loader returns when there is no file.
/// </summary>
public static class ItemFactory<T> where T : new()
{
	public static T GetNewItem()
	{
		return new T();
	}
}
