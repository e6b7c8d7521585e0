/*
 * Wraps a SQLite connection to drop or create tables by their mapped type. The parameterless
 * constructor throws on iOS and Android and elsewhere leaves Connection null, so assign Connection
 * before either table call.
 */
using System;
using SQLite;
using Xamarin.Forms;

namespace Quanonor.Mobile.Common.Data
{
    public class QDatabaseHelper : IDatabaseHelper
    {
        public SQLiteConnection Connection { get; set; }

        public QDatabaseHelper(SQLiteConnection connection)
        {
            Connection = connection;
        }

        public QDatabaseHelper()
        {
            if (Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Android)
                throw new Exception("parameterless constructor is not allowed");
        }

        public void DropTable<T>()
        {
            Connection.DropTable<T>();
        }

        public void CreateTable<T>()
        {
            Connection.CreateTable<T>(CreateFlags.None);
        }
    }
}
