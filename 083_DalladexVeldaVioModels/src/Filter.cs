/*
 * Pairs a RecordFilter with its card source and a name, keeping Id and Name alongside the filter
 * data.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class Filter : IHasId, ICardSourceRelation
    {
        /// <summary>
        /// Starts with an empty RecordFilter so that FilterData is not null.
        /// </summary>
        public Filter()
        {
            FilterData = new RecordFilter();
        }

        public Filter(RecordFilter recordFilter, int cardSourceId)
        {
            Id = recordFilter.Id;
            CardSourceId = cardSourceId;
            FilterData = recordFilter.DeepClone();
            Name = recordFilter.Name;
        }

        public int? Id { get; set; }

        public int? CardSourceId { get; set; }

        public string Name { get; set; }

        public RecordFilter FilterData { get; set; }
    }
}
