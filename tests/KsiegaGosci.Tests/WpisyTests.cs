/*
 * Checks the LINQ to SQL store against a fresh KsiegaGosci.sdf built from Wpisy.sql: two entries
 * are added through one Wpisy object and read through a new one, so the count and the lookups come
 * from the database.
 */
using System.IO;
using Xunit;

namespace KsiegaGosci.Tests
{
    public class WpisyTests
    {
        [Fact]
        public void MagazynSqlDodajeLiczyIPobieraWpisy()
        {
            File.Delete("KsiegaGosci.sdf");
            new KsiegaGosciDataContext().ExecuteCommand(File.ReadAllText("Wpisy.sql"));
            Wpisy wpisy = new Wpisy();
            wpisy.Dodaj(new Wpis { NazwaUżytkownika = "Ala", Treść = "pierwszy", Data = new System.DateTime(2026, 1, 2, 3, 4, 5), AdresIP = "127.0.0.1" });
            wpisy.Dodaj(new Wpis { NazwaUżytkownika = "Ola", Treść = "drugi", Data = new System.DateTime(2026, 2, 3, 4, 5, 6), AdresIP = "::1" });

            Wpisy odczytane = new Wpisy();
            Assert.Equal(2, odczytane.Ilość);
            Wpis drugi = odczytane.PobierzWpis(1);
            // PobierzWpis(1) gives the second entry added, with ID 1 and its date and "::1"
            // address unchanged.
            Assert.Equal(new object[] { 1, "Ola", "drugi", new System.DateTime(2026, 2, 3, 4, 5, 6), "::1" }, new object[] { drugi.ID, drugi.NazwaUżytkownika, drugi.Treść, drugi.Data, drugi.AdresIP });
            Assert.Equal("Ala", odczytane.PobierzWpis(0).NazwaUżytkownika);
        }
    }
}
