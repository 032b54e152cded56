/*
 * Keeps guestbook entries in memory and stores them as one XML document. WpisXml is a value type
 * holding name, text, time and address. WpisyXml keeps a list in insertion order and rewrites the
 * whole file on each Dodaj, first copying the old file to a .bak backup. CzytajZPlikuXml replaces
 * the list with the file's entries. Both file methods log through Global.DopiszDoPlikuLog and
 * return false instead of throwing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace KsiegaGosci
{
    // pojedynczy wpis do księgi gości
    public struct WpisXml
    {
        public string nazwaUżytkownika, treścWpisu, adresIP;
        public DateTime data;

        public WpisXml(string _nazwaUżytkownika, string _treścWpisu, DateTime _data, string _adresIP)
        {
            nazwaUżytkownika = _nazwaUżytkownika;
            treścWpisu = _treścWpisu;
            data = _data;
            adresIP = _adresIP;
        }
    }       // koniec struktury WpisXml



    // kolekcja wszystkich wpisów do księgi gości
    public class WpisyXml
    {
        /// <summary>
        /// The same path is used for reading and writing; the backup goes to this path plus ".bak".
        /// </summary>
        private string nazwaPliku = @"d:\Wpisy.xml";

        /// <summary>
        /// Index 0 is the oldest entry, because entries are appended and read back in document
        /// order.
        /// </summary>
        private List<WpisXml> wpisy = new List<WpisXml>();

        // dodaje wpis do kolekcji wszystkich wpisów
        public void Dodaj(WpisXml wpis)
        {
            wpisy.Add(wpis);
            // Every addition rewrites the whole file; the save result is discarded here.
            ZapiszDoPlikuXml();
        }

        // zwraca liczbę wpisów w kolekcji
        public int Ilość { get { return wpisy.Count; } }

        // zwraca wpis o podanym indeksie
        public WpisXml PobierzWpis(int i)
        {
            // An index outside 0..Ilość-1 throws ArgumentOutOfRangeException.
            return wpisy[i];
        }

        // zapisuje kolekcję wpisów do pliku XML
        public bool ZapiszDoPlikuXml()
        {
            try
            {
                // The previous backup is overwritten, so the last saved contents stay in the .bak
                // copy even if Save fails.
                if (System.IO.File.Exists(nazwaPliku))
                    System.IO.File.Copy(nazwaPliku, nazwaPliku + ".bak", true);

                XDeclaration xDeclaration = new XDeclaration("1.0", "utf-8", "yes");
                // DataZapisuPliku records when the file was saved; the reader ignores it because
                // it reads only Wpis elements.
                XDocument xDocument = new XDocument(xDeclaration,
                    new XElement("Wpisy",
                        new XElement("DataZapisuPliku", DateTime.Now.ToString())));
                for (int i = 0; i < wpisy.Count; i++)
                {
                    WpisXml wpis = wpisy[i];
                    xDocument.Root.Add(
                        new XElement("Wpis",
                            new XElement("NazwaUżytkownika", wpis.nazwaUżytkownika),
                            new XElement("TreśćWpisu", wpis.treścWpisu),
                            new XElement("Data", wpis.data),
                            new XElement("AdresIP", wpis.adresIP)
                        )
                    );
                }
                Global.DopiszDoPlikuLog("Dane zostaną zapisane do pliku: " + nazwaPliku);
                xDocument.Save(nazwaPliku);
                Global.DopiszDoPlikuLog("Dane zostały zapisane do pliku: " + nazwaPliku);
                return true;
            }
            catch (Exception ex)
            {
                Global.DopiszDoPlikuLog("Błąd zapisu do pliku XML: " + nazwaPliku + " (" + ex.Message + ")");
                return false;
            }
        }

        // odczytuje kolekcję wpisów z pliku XML
        public bool CzytajZPlikuXml()
        {
            try
            {
                Global.DopiszDoPlikuLog("Dane mają zostać odczytane z pliku: " + nazwaPliku);
                XDocument xDocument = XDocument.Load(nazwaPliku);
                // The query is lazy, so it runs inside AddRange, after the list has been cleared.
                var tekstWpisy =
                    from wpis in xDocument.Descendants("Wpis")
                    select new WpisXml
                    (
                        wpis.Element("NazwaUżytkownika").Value,
                        wpis.Element("TreśćWpisu").Value,
                        DateTime.Parse(wpis.Element("Data").Value),
                        wpis.Element("AdresIP").Value
                    );
                // A missing or malformed file throws at Load, before this point, and the list is
                // left unchanged. A Wpis without one of its child elements throws during AddRange,
                // leaving the list partly filled.
                wpisy.Clear();
                wpisy.AddRange(tekstWpisy);
                Global.DopiszDoPlikuLog("Dane zostały odczytane z pliku: " + nazwaPliku);
                return true;
            }
            catch (Exception ex)
            {
                Global.DopiszDoPlikuLog("Błąd odczytu z pliku XML: " + nazwaPliku + " (" + ex.Message + ")");
                return false;
            }
        }
    }       // koniec klasy WpisyXml
}
