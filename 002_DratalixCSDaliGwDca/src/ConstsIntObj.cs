namespace Dratalix.CS.DaliGwDca 
{

	/// <summary>
	/// Holds no members.
	/// </summary>
	public class ConstsIntObj
	{
		public ConstsIntObj()
		{
		}
	}
}
