/*
 * Wraps a LINQ to SQL context over the Wpis table: adding an entry gives it the next ID and saves
 * immediately.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Web;
namespace KsiegaGosci
{
    public class Wpisy
    {
        private KsiegaGosciDataContext sql = new KsiegaGosciDataContext();

        private void ZapiszDoBazyDanychSql()
        {
            sql.SubmitChanges();
        }
        public void Dodaj(Wpis nowyWpis)
        {
            int ID = 0;
            // An empty table starts IDs at 0; otherwise IDs 0 to 4 give 5.
            if (sql.Wpis.Count() > 0)
                ID = sql.Wpis.Max(wpis => wpis.ID) + 1;
            nowyWpis.ID = ID;
            sql.Wpis.InsertOnSubmit(nowyWpis);
            ZapiszDoBazyDanychSql();
        }
        public int Ilość
        {
            get
            {
                return sql.Wpis.Count();
            }
        }
        public Wpis PobierzWpis(int i)
        {
            // First throws if no entry has this ID.
            return sql.Wpis.First(wpis => wpis.ID == i);
        }
    }
}
