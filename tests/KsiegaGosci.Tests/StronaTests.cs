/*
 * Drives the guestbook site end to end over raw HTTP: each test instance gets its own temporary
 * working directory and a free loopback port, starts the site through start.sh there and waits
 * until Default.aspx answers 200. Requests go through Wyślij over a plain TCP socket, Dodaj builds
 * a postback from the page last received, and Wpisy cuts the entry list out of Label1. The single
 * test checks adding, HTML escaping, validation of empty text, the name cookie, persistence across
 * a restart and a failed XML write, then reads the event log the site left in the working
 * directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace KsiegaGosci.Tests
{
    // strona uruchomiona przez start.sh (nginx + fastcgi-mono-server4), używana przez HTTP jak w przeglądarce
    public class StronaTests
    {
        private readonly string katalog = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly int port;

        public StronaTests()
        {
            Directory.CreateDirectory(katalog);
            // Port 0 makes the system choose a free port; the listener is stopped at once so that
            // the server started by start.sh can bind the same number.
            TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
            wolny.Start();
            port = ((IPEndPoint)wolny.LocalEndpoint).Port;
            wolny.Stop();
        }

        private Process Uruchom()
        {
            // The script is found five directory levels above the test binary, and the working
            // directory is the fresh temporary one, so files the site writes under relative names
            // land there.
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../start.sh")) { UseShellExecute = false, WorkingDirectory = katalog };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["BEZ_BUDOWANIA"] = "1";
            Process serwer = Process.Start(start);
            // Polls up to 120 times with 500 ms pauses, about 60 seconds; refused connections
            // while the server starts are swallowed, and a non-200 answer is simply retried.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    if (Wyślij("GET").StartsWith("HTTP/1.1 200"))
                        return serwer;
                }
                catch (SocketException) { }
                Thread.Sleep(500);
            }
            Zatrzymaj(serwer);
            throw new TimeoutException("strona nie odpowiada na porcie " + port);
        }

        private static void Zatrzymaj(Process serwer)
        {
            // Sends the default termination signal through the kill command, then waits for the
            // bash process itself to end.
            Process.Start("kill", serwer.Id.ToString()).WaitForExit();
            serwer.WaitForExit();
        }

        // żądanie HTTP z nagłówkiem Cookie w UTF-8, tak jak odsyła je przeglądarka; zwraca nagłówki i stronę
        private string Wyślij(string metoda, string formularz = "", string ciasteczko = "", string ścieżka = "Default.aspx")
        {
            using (TcpClient tcp = new TcpClient("127.0.0.1", port))
            {
                // HTTP/1.0 lets the server close the connection after its answer, which is what
                // makes ReadToEnd return; Content-Length counts characters, which equals bytes
                // here because the URL-encoded form contains only ASCII.
                byte[] żądanie = Encoding.UTF8.GetBytes(metoda + " /" + ścieżka + " HTTP/1.0\r\nCookie: " + ciasteczko
                    + "\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + formularz.Length + "\r\n\r\n" + formularz);
                tcp.GetStream().Write(żądanie, 0, żądanie.Length);
                return new StreamReader(tcp.GetStream(), Encoding.UTF8).ReadToEnd();
            }
        }

        // wysyła formularz z ostatnio pobranej strony, z polami ukrytymi (__VIEWSTATE, __EVENTVALIDATION)
        private string Dodaj(string strona, string nazwa, string treść)
        {
            string formularz = "TextBox1=" + WebUtility.UrlEncode(nazwa) + "&TextBox2=" + WebUtility.UrlEncode(treść) + "&Button1=Dodaj";
            // Depends on ASP.NET rendering hidden fields with attributes in the order type, name,
            // id, value; values are re-encoded as they appear in the HTML, without HTML-decoding.
            foreach (Match ukryte in Regex.Matches(strona, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                formularz += "&" + ukryte.Groups[1].Value + "=" + WebUtility.UrlEncode(ukryte.Groups[2].Value);
            return Wyślij("POST", formularz);
        }

        private static string Wpisy(string strona)
        {
            // Takes everything up to the first closing span after Label1; if there is no Label1
            // the result is an empty string.
            return Regex.Match(strona, "<span id=\"Label1\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void GośćDodajeWpisyKtóreZostająPoRestarcieIWDzienniku()
        {
            Process serwer = Uruchom();
            try
            {
                // An empty book renders only the heading, and an unknown page must give 404.
                Assert.Equal("Wpisy:<P>", Wpisy(Wyślij("GET")));
                Assert.StartsWith("HTTP/1.1 404", Wyślij("GET", ścieżka: "nieistnieje.aspx"));

                string strona = Dodaj(Wyślij("GET"), "Ala & Ola", "Pierwszy \"wpis\"");
                strona = Dodaj(strona, "Ola", "Drugi");
                string wpisy = Wpisy(strona);
                // The newest entry comes first, names and texts are HTML-encoded ("&" to "&amp;",
                // quotes to "&quot;"), and the date format is left open with ".*".
                Assert.Matches("^Wpisy:<P><B>Ola</B><BR>Drugi<BR><I>Dodano: .*, 127.0.0.1</I><P><B>Ala &amp; Ola</B><BR>Pierwszy &quot;wpis&quot;<BR>", wpisy);
                Assert.Contains("Set-Cookie: nazwaUżytkownika=Ola;", strona);

                // An empty text is refused with a message and the list stays exactly as before.
                strona = Dodaj(strona, "Ela", "");
                Assert.Contains("Wpisz treść wpisu", strona);
                Assert.Equal(wpisy, Wpisy(strona));
                // A request carrying the cookie gets the name filled into TextBox1.
                Assert.Contains("value=\"Ola\" name=\"TextBox1\"", Wyślij("GET", ciasteczko: "nazwaUżytkownika=Ola"));

                Zatrzymaj(serwer);
                // After the restart the same list must come back, so it is read from storage
                // rather than kept in memory.
                serwer = Uruchom();
                Assert.Equal(wpisy, Wpisy(Wyślij("GET")));

                // On Linux "d:\Wpisy.xml" is not a rooted path, so Path.Combine gives a file
                // literally named "d:\Wpisy.xml" inside the working directory.
                string plik = Path.Combine(katalog, @"d:\Wpisy.xml");
                File.Delete(plik);
                Directory.CreateDirectory(plik);    // katalog w miejscu pliku XML: zapis się nie uda
                Assert.Contains("<B>Błąd: wpisu nie udało się zapisać do pliku.</B>", Dodaj(Wyślij("GET"), "Ela", "Niezapisany"));
            }
            finally
            {
                Zatrzymaj(serwer);
            }
            // Read only after the server has stopped; two startup lines are expected because the
            // server was started twice.
            string dziennik = File.ReadAllText(Path.Combine(katalog, @"d:\Zdarzenia.log"));
            Assert.Equal(2, Regex.Matches(dziennik, "Aplikacja uruchamia się").Count);
            foreach (string zdarzenie in new[] { "Dane zostały zapisane do pliku: d:\\Wpisy.xml", "Dane zostały odczytane z pliku", "Uruchomienie sesji", "Autentykacja", "Błąd aplikacji" })
                Assert.Contains(zdarzenie, dziennik);
            // Reached only when every assertion has passed, so a failing run leaves its directory
            // in place.
            Directory.Delete(katalog, true);
        }
    }
}
