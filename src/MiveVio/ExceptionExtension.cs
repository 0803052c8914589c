/*
 * Turns an exception into an alert on a ContentPage or a PopupPage, choosing the message by text
 * matching on Exception.Message.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MiveVio
{
    public static class ExceptionExtension
    {
        public static async Task TrataException(this Exception erro, ContentPage page)
        {
            // Messages with these fragments, such as those from failed or timed-out HTTP sends,
            // get a connection hint; anything else shows the raw message after "Erro inesperado".
            if (erro.Message.Contains("An error occurred while sending the request") || erro.Message.Contains("task was canceled"))
                await page.AlertOKAsync("Erro ao enviar seu dados.\n\nVerifique sua conexão de dados e tente novamente");
            else
                await page.AlertOKAsync("Erro inesperado:  \n\n" + erro.Message);
        }
        public static async Task TrataException(this Exception erro, PopupPage page)
        {
            if (erro.Message.Contains("An error occurred while sending the request") || erro.Message.Contains("task was canceled"))
                await page.AlertOKAsync("Erro ao enviar seu dados.\n\nVerifique sua conexão de dados e tente novamente");
            else
                await page.AlertOKAsync("Erro inesperado:  \n\n" + erro.Message);
        }
    }
}
