/*
 * Entity for a stored block: numeric id, optional location and user ids, raw blob.
 */
using System;

namespace Dalladex.LocalApplicationData
{
	public class localBlock
	{
		public virtual long BlockID { get; set; }

		public virtual Nullable<long> LocationID { get; set; }

		public virtual Nullable<long> UserID { get; set; }

		public virtual byte[] Blob { get; set; }
	}
}
