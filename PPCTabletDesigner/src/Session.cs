/*
 * Declares an empty Session type with only a default constructor.
 */
namespace PPCTablet.Client
{
	public class Session
	{
		public Session()
		{
		}
	}
}
