/*
 * Plain data holder for one Registry row: text key, text value, optional bytes.
 */
using Dalladex.Database;

namespace Dalladex.LocalApplicationData
{
	public class LocalApplicationDataRegistry : ModelBase
	{
		public string Key { get; set; }
		public string Value { get; set; }
		public byte[] BinaryValue { get; set; }
	}
}
