/*
 * Pairs a CardSource with customer database connection info. The private constructor leaves Create
 * as the way in, and Create sets only CardSource.Id, so CustomerDatabaseConnectionInfo starts
 * null.
 */
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;

namespace Dalladex.VeldaVio
{
    public class CardSourceInfo
    {
        private CardSourceInfo()
        {
            CardSource = new CardSource();
        }

        public DatabaseConnectionInfo CustomerDatabaseConnectionInfo { get; set; }
        public CardSource CardSource { get; private set; }

        public static CardSourceInfo Create(int cardSourceId)
        {
            // The nested initializer sets Id on the CardSource the constructor made rather than
            // assigning a new one.
            return new CardSourceInfo { CardSource = { Id = cardSourceId } };
        }
    }
}
