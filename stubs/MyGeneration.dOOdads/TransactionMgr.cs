// Stand-in for MyGeneration.dOOdads: per-thread transaction shared by the Saves between Begin and Commit.
using System;
using FirebirdSql.Data.FirebirdClient;

namespace MyGeneration.dOOdads
{
    public class TransactionMgr
    {
        [ThreadStatic]
        private static TransactionMgr _current;

        private int _level;
        private FbConnection _connection;
        private FbTransaction _transaction;

        public static TransactionMgr ThreadTransactionMgr()
        {
            if (_current == null)
                _current = new TransactionMgr();
            return _current;
        }

        public static void ThreadTransactionMgrReset()
        {
            if (_current != null)
                _current.Close();
            _current = null;
        }

        public void BeginTransaction()
        {
            _level++;
        }

        public void CommitTransaction()
        {
            if (_level == 0)
                return;
            _level--;
            if (_level == 0)
            {
                if (_transaction != null)
                    _transaction.Commit();
                Close();
            }
        }

        public void RollbackTransaction()
        {
            if (_transaction != null)
            {
                try { _transaction.Rollback(); } catch { }
            }
            _level = 0;
            Close();
        }

        internal bool InTransaction
        {
            get { return _level > 0; }
        }

        /// <summary>Opens the shared connection and transaction on first use inside Begin/Commit.</summary>
        internal FbTransaction Enlist(string connectionString)
        {
            if (_connection == null)
            {
                _connection = new FbConnection(connectionString);
                _connection.Open();
                _transaction = _connection.BeginTransaction();
            }
            return _transaction;
        }

        private void Close()
        {
            _transaction = null;
            if (_connection != null)
            {
                try { _connection.Close(); } catch { }
                _connection = null;
            }
        }
    }
}
