/*
 * Declares Tree, whose constructor and LoadTree method have empty bodies.
 */
namespace BLL
{
	public class Tree
	{
		public Tree()
		{
		}
		
		public void LoadTree()
		{

		}
	}
}
