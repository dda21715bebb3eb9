namespace Survival.Models
{
	/// <summary>
	/// When a tool's clips play: taking it out, using it, putting it away.
	/// </summary>
	public enum ToolsAudioState
	{
		InAction,
		Action,
		DoneOutAction
	}
}
