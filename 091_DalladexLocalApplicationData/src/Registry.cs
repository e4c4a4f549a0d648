/*
 * Entity for one workstation registry row: key with raw byte value.
 */
namespace Dalladex.LocalApplicationData
{
	public class Registry
	{
		public virtual string Key { get; set; }

		public virtual byte[] Value { get; set; }
	}
}
