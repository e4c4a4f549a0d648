/*
 * A COM-visible filter reached through IVbFilter. It holds Id and CardSourceId as strings and the
 * filter data as a VbRecordFilter.
 */
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    [Guid("C508A837-0B8C-4307-8E57-CE522287A524")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6Filter : IVbFilter
    {
        private Filter _filterObject;

        public Vb6Filter()
        {
            _filterObject = new Filter();
        }

        public string Id { get; set; }

        public string CardSourceId { get; set; }

        public string Name { get; set; }

        public VbRecordFilter RecordFilter { get; set; }
    }
}
