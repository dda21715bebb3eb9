namespace Advertising.Enums
{
	/// <summary>
	/// Outcome of showing or preloading an ad. The callers name the same outcome in several ways,
	/// so the other success names are the value of Success and Failed is the value of Fail.
	/// </summary>
	public enum Result
	{
		Success,
		Fail,
		NoAdvertise,
		GlobalError,
		NoInternet,

		Successful = Success,
		Ok = Success,
		Completed = Success,
		Watched = Success,
		LoadCompletion = Success,
		Failed = Fail
	}
}
