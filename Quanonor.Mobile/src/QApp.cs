/*
 * Base application class with static access to the screen size and the running instance. Setup
 * creates the named database only when it is missing, then always asks the platform to update its
 * tables, so existing databases are updated too.
 */
using Quanonor.Mobile.Common;
using Quanonor.Mobile.Common.Interfaces;
using Xamarin.Forms;

namespace Quanonor.Mobile
{
    public abstract class QApp : Application
    {
        public static bool RefreshRequired;

        public static Rectangle ScreenDimensions
        {
            get { return DependencyService.Get<IDeviceHelper>().GetDimensions(); }
        }

        public static QApp Instance { get; protected set; }

        public virtual void Setup(string databasename)
        {
            var nativeDatabase = DependencyService.Get<ISqliteHelper>();
            if (!nativeDatabase.DatabaseExists(databasename))
            {
                nativeDatabase.MakeDatase(databasename);
            }
            nativeDatabase.UpdateTables(databasename);
        }
    }
}
