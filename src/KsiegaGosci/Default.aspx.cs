/*
 * Renders the guestbook page and accepts new entries. Each load takes the shared entry collection
 * from application state, which Global puts there at startup, and rebuilds the HTML listing in
 * Label1. It also fills the name box from a cookie. A post adds an entry with the current time and
 * client address, saves the collection to XML, keeps the name in a cookie and redraws the list. A
 * notice goes in front of the list if saving failed. Page_Load sets wpisy, so it has to run before
 * the click handler.
 */
using System;
using System.Web;
using System.Web.UI;

namespace KsiegaGosci
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// When true, each entry is prepended, so the most recently added entry appears first.
        /// </summary>
        private bool odwróćKolejność = true;    // wyświetlanie od najnowszego wpisu

        private WpisyXml wpisy;

        // wykonywane, kiedy człowiek wchodzi na stronę w przeglądarce
        protected void Page_Load(object sender, EventArgs e)
        {
            // One instance is shared by all requests; it is loaded once, when the application
            // starts.
            wpisy = (WpisyXml)Application[Global.nazwaZmiennej_Wpisy];
            // The list is drawn on postbacks too; the click handler draws it again after adding.
            WyświetlWpisy();

            // The cookie is used only for an empty box, so a name typed before a postback is kept.
            if (TextBox1.Text == "")
            {
                string nazwaUżytkownika = PrzypomnijNazweUżytkownika();
                if (nazwaUżytkownika != null)
                    TextBox1.Text = nazwaUżytkownika;
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            bool zapisano = true;
            // If either field is empty, nothing is added and zapisano stays true, so no error is
            // shown.
            if ((TextBox1.Text != "") && (TextBox2.Text != ""))
            {
                WpisXml wpis = new WpisXml(TextBox1.Text, TextBox2.Text, DateTime.Now, Request.UserHostAddress);
                wpisy.Dodaj(wpis);
                // Dodaj has already saved once; the result of this second save decides the error
                // notice.
                zapisano = wpisy.ZapiszDoPlikuXml();
                ZapamietajNazweUżytkownika(TextBox1.Text);
            }

            WyświetlWpisy();
            if (!zapisano)
                Label1.Text = "<B>Błąd: wpisu nie udało się zapisać do pliku.</B><P>" + Label1.Text;
        }

        private void WyświetlWpisy()
        {
            // Cleared first so repeated calls within one request don't duplicate entries.
            Label1.Text = "";
            string wpisyTekst = "Wpisy:<P>";
            for (int i = 0; i < wpisy.Ilość; i++)
            {
                WpisXml wpis = wpisy.PobierzWpis(i);
                // Label text is output as raw HTML, so every user-supplied field is encoded.
                string wpisTekst = "<B>" + HttpUtility.HtmlEncode(wpis.nazwaUżytkownika) + "</B><BR>" + HttpUtility.HtmlEncode(wpis.treścWpisu) + "<BR><I>Dodano: " + HttpUtility.HtmlEncode(wpis.data.ToString()) + ", " + HttpUtility.HtmlEncode(wpis.adresIP) + "</I><P>";
                if (odwróćKolejność)
                    Label1.Text = wpisTekst + Label1.Text;
                else
                    Label1.Text += wpisTekst;
            }
            // The header is added after the loop so it stays on top; with entries A then B and
            // reversal on, the result is "Wpisy:<P>" + B + A.
            Label1.Text = wpisyTekst + Label1.Text;
        }

        private void ZapamietajNazweUżytkownika(string nazwaUżytkownika)
        {
            HttpCookie cookieNazwaUżytkownika = new HttpCookie("nazwaUżytkownika", nazwaUżytkownika);
            // The name is remembered for three days from the last post.
            cookieNazwaUżytkownika.Expires = DateTime.Now.AddDays(3);
            Response.Cookies.Add(cookieNazwaUżytkownika);
        }

        private string PrzypomnijNazweUżytkownika()
        {
            HttpCookie cookieNazwaUżytkownika = Request.Cookies["nazwaUżytkownika"];
            if (cookieNazwaUżytkownika != null)
                return cookieNazwaUżytkownika.Value;
            else
                return null;
        }
    }
}
