// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
using System.Collections.Generic;

namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>Starts the transactions of a database; a transaction started inside another is nested in it.</summary>
    public class TransactionManager
    {
        private readonly Database mDatabase;
        private readonly List<Transaction> mOpen = new List<Transaction>();

        internal TransactionManager(Database database)
        {
            mDatabase = database;
        }

        public Transaction StartTransaction()
        {
            Transaction outer = mOpen.Count > 0 ? mOpen[mOpen.Count - 1] : null;
            Transaction transaction = new Transaction(mDatabase, this, outer);
            mOpen.Add(transaction);
            return transaction;
        }

        internal void Ended(Transaction transaction)
        {
            mOpen.Remove(transaction);
        }
    }
}
