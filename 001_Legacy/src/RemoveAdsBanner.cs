/// <summary>
/// The banner that offers to remove the ads: shown while Enabled, turned off once ads are removed.
/// Its objects follow the named value "RemoveAdsBanner.Enabled".
/// </summary>
public static class RemoveAdsBanner
{
	public static bool Enabled
	{
		get { return NamedValueRegistry.Root.get_bool("RemoveAdsBanner.Enabled"); }
		set { NamedValueRegistry.Root.set_bool("RemoveAdsBanner.Enabled", value); }
	}
}
