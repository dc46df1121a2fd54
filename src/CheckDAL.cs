/*
 * Declares an empty data-access class with one private integer field.
 */
namespace CRM.Dal
{
	public class CheckDAL
	{
		private int m_Value;

		public CheckDAL()
		{
			
		}
	}
}
