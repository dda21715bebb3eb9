namespace DefaultNamespace
{
	/// <summary>
	/// The screen a banner is shown on; passed to the banner as its scene number.
	/// </summary>
	public enum BannerPlace
	{
		Death,
		QuitGame
	}
}
