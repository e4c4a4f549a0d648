/*
 * Holds one customer record: two nullable ids, a card holder id, photo bytes and display strings
 * whose array is sized to NumDisplayColumns on construction.
 */
namespace Dalladex.CustomerData
{
    public class CustomerRecords
    {
        public const int NumDisplayColumns = 4;

        public int? Id { get; set; }
        public int? CardSourceId { get; set; }
        public string CardHolderId { get; set; }
        public string[] DisplayField { get; set; }
        public byte[] Photo { get; set; }

        public CustomerRecords()
        {
            DisplayField = new string[NumDisplayColumns];
        }
    }
}
