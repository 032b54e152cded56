/*
 * Application lifecycle handlers. At startup they load the saved entries into one WpisyXml and
 * store it in application state, where pages read it. The other events only append a line to a log
 * file. DopiszDoPlikuLog timestamps each message and returns false on any exception, so logging
 * never throws into its caller.
 */
using System;
using System.IO;

namespace KsiegaGosci
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// This key is shared with the page, which uses it to fetch the collection.
        /// </summary>
        public static string nazwaZmiennej_Wpisy = "wpisy";

        // uruchomienie aplikacji WWW
        protected void Application_Start(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Aplikacja uruchamia się");
            WpisyXml wpisy = new WpisyXml();
            // The result is ignored; if the file can't be read, the new collection simply stays
            // empty.
            wpisy.CzytajZPlikuXml();
            Application.Add(nazwaZmiennej_Wpisy, wpisy);
            DopiszDoPlikuLog("Aplikacja została uruchamiona");
        }

        // rozpoczęcie sesji użytkownika
        protected void Session_Start(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Uruchomienie sesji");
        }

        // przechwycenie każdego requestu, zanim ten zostanie wykonany przez właściwy plik WWW
        protected void Application_BeginRequest(object sender, EventArgs e)
        {}

        // przechwycenie wszystkich requestów, po przekazaniu ich nadrzędnemu modułowi zabezpieczeń/autentykacji
        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Autentykacja");
        }

        // wyłapanie nie wyłapanego błędu przez program
        protected void Application_Error(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Błąd aplikacji !!!!!!!!!");
        }

        protected void Session_End(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Koniec sesji");
        }

        protected void Application_End(object sender, EventArgs e)
        {
            DopiszDoPlikuLog("Zamknięcie aplikacji");
        }

        public static bool DopiszDoPlikuLog(string wpis)
        {
            try
            {
                // The append flag adds to the end of the file, which is opened and closed on every
                // call.
                using (StreamWriter writer = new StreamWriter(@"d:\Zdarzenia.log", true))
                {
                    // Carriage returns are removed from the message; newline characters are kept.
                    writer.WriteLine(DateTime.Now.ToString() + " - " + wpis.Replace("\r", ""));
                    writer.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a locked file or a missing drive, is swallowed, and callers
                // here ignore the result.
                return false;
            }
        }
    }
}
