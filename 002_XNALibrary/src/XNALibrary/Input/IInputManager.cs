namespace XNALibrary
{
	/// <summary>
	/// The service under which the InputManager registers itself with the game
	/// </summary>
	public interface IInputManager
	{
	}
}
