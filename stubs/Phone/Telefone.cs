// Stand-in for the phone (there is none here): it runs the app on the Xamarin.Forms stand-in's UI thread, takes the
// user's touches as typed lines, acts on the screen on top, waits until the app is idle and prints that screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CarouselView.FormsPlugin.Abstractions;
using MiveVio;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.StandIn;

namespace Phone
{
    public class Telefone
    {
        int alertasImpressos;
        int errosImpressos;

        /// <summary>Points the app at the back end, starts it and shows its main page.</summary>
        public Telefone(string api)
        {
            MiveVio.Util.Settings.EnderecoApi = api;
            DeviceState.Online = true;
            DeviceState.LocationAllowed = false;
            DeviceState.Location = null;
            Ui.Start(() => new App());
        }

        /// <summary>One touch (a typed line); answers with the screen on top afterwards.</summary>
        public string Toque(string linha)
        {
            var partes = linha.Trim().Split(new[] { ' ' }, 2);
            var resto = partes.Length > 1 ? partes[1].Trim() : "";
            string erro = null;
            switch (partes[0])
            {
                case "back":
                    Ui.Back();
                    break;
                case "offline":
                case "online":
                    DeviceState.Online = partes[0] == "online";
                    break;
                case "gps":
                    DeviceState.LocationAllowed = resto != "off";
                    var coordenadas = resto.Split(' ');
                    DeviceState.Location = coordenadas.Length == 2 ? new Location(Numero(coordenadas[0]), Numero(coordenadas[1])) : null;
                    break;
                default:
                    Ui.Run(() => erro = Age(partes[0], resto));
                    break;
            }
            return (erro == null ? "" : "! " + erro + "\n") + Tela();
        }

        string Age(string verbo, string resto)
        {
            var nome = verbo == "tap" ? resto : resto.Split(' ')[0];
            var valor = resto.Length > nome.Length ? resto.Substring(nome.Length + 1) : "";
            if (verbo == "swipe")
            {
                var carrossel = Ui.Top.Descendants().OfType<CarouselViewControl>().FirstOrDefault();
                var posicao = int.Parse(resto);
                if (carrossel == null || posicao < 0 || posicao >= carrossel.ItemsSource.Cast<object>().Count())
                    return "nothing to swipe to " + resto;
                carrossel.Position = posicao;
                return null;
            }
            var alvo = Alvos().FirstOrDefault(a => a.Nome == nome || a.Texto == nome);
            if (alvo.Elemento == null)
                return "no '" + nome + "' on the screen";
            if (!Visivel(alvo.Dono) || !Ativo(alvo.Dono))
                return "'" + nome + "' can't be touched now";
            switch (verbo)
            {
                case "tap" when alvo.Elemento is Button botao:
                    botao.SendClicked();
                    return null;
                case "tap":
                    var toque = Gestos(alvo.Elemento).OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (toque == null)
                        return "'" + nome + "' does nothing when tapped";
                    toque.SendTapped(alvo.Elemento);
                    return null;
                case "type" when alvo.Elemento is InputView campo:
                    campo.Focus();
                    campo.Text = "";
                    foreach (var letra in valor)
                        campo.Text += letra;
                    campo.Unfocus();
                    return null;
                case "pick" when alvo.Elemento is Picker picker:
                    if (!picker.Items.Contains(valor))
                        return "'" + valor + "' is not in " + nome;
                    picker.SelectedIndex = picker.Items.IndexOf(valor);
                    return null;
                case "toggle" when alvo.Elemento is Switch chave:
                    chave.IsToggled = !chave.IsToggled;
                    return null;
                case "slide" when alvo.Elemento is Slider slider:
                    slider.Value = Numero(valor);
                    return null;
            }
            return "can't " + verbo + " '" + nome + "'";
        }

        /// <summary>The screen on top as text, with the alerts and errors shown since the last print.</summary>
        public string Tela()
        {
            var texto = new StringBuilder();
            Ui.Run(() =>
            {
                var topo = Ui.Top;
                texto.Append("[").Append(topo.GetType().Name).Append("]\n");
                foreach (var alvo in Alvos().Where(a => a.Nome != null || a.Elemento is Button || Gestos(a.Elemento).Any() || a.Elemento is Map || a.Elemento is CarouselViewControl))
                {
                    if (!Visivel(alvo.Elemento is Span ? alvo.Dono : alvo.Dono.Parent))
                        continue;
                    texto.Append("  ").Append(alvo.Nome ?? alvo.Elemento.GetType().Name).Append(Estado(alvo.Elemento));
                    if (!Visivel(alvo.Dono))
                        texto.Append(" (hidden)");
                    else if (!Ativo(alvo.Dono))
                        texto.Append(" (disabled)");
                    texto.Append('\n');
                }
                lock (Ui.Alerts)
                {
                    foreach (var alerta in Ui.Alerts.Skip(alertasImpressos))
                        texto.Append("  alert: ").Append(alerta.Replace("\n", " ").Replace("\r", "")).Append('\n');
                    alertasImpressos = Ui.Alerts.Count;
                }
                lock (Ui.Errors)
                {
                    foreach (var erro in Ui.Errors.Skip(errosImpressos))
                        texto.Append("  app error: ").Append(erro.Message).Append('\n');
                    errosImpressos = Ui.Errors.Count;
                }
            });
            return texto.ToString();
        }

        static string Estado(Element elemento)
        {
            switch (elemento)
            {
                case InputView campo:
                    return " \"" + campo.Text + "\"";
                case Button botao:
                    return " [" + botao.Text + "]";
                case Span span:
                    return " \"" + span.Text + "\"";
                case Label label:
                    return " \"" + (label.Text ?? label.FormattedText?.ToString()) + "\"";
                case Switch chave:
                    return chave.IsToggled ? " on" : " off";
                case Slider slider:
                    return " " + slider.Value.ToString(CultureInfo.InvariantCulture);
                case Picker picker:
                    return " \"" + picker.SelectedItem + "\" of [" + string.Join(" | ", picker.Items) + "]";
                case CarouselViewControl carrossel:
                    return " position " + carrossel.Position;
                case Map mapa:
                    var regiao = mapa.VisibleRegion;
                    var linhas = mapa.Pins.Select(p => "\n    pin: " + p.Label + " - " + p.Address);
                    return string.Concat(linhas) + string.Format(CultureInfo.InvariantCulture, "\n    region: {0:0.0000}, {1:0.0000} radius {2:0.0} km", regiao.Center.Latitude, regiao.Center.Longitude, regiao.Radius.Kilometers);
            }
            return "";
        }

        /// <summary>What is on the screen on top: each element (and each span of a label) with its name, its text and the view that holds it.</summary>
        static IEnumerable<(Element Elemento, VisualElement Dono, string Nome, string Texto)> Alvos()
        {
            foreach (var elemento in Ui.Top.Descendants())
            {
                var texto = (elemento as Button)?.Text ?? (elemento as Label)?.Text;
                yield return (elemento, elemento as VisualElement, elemento.StyleId, texto);
                if (elemento is Label label && label.FormattedText != null)
                {
                    foreach (var span in label.FormattedText.Spans)
                        yield return (span, label, null, span.Text);
                }
            }
        }

        static IEnumerable<IGestureRecognizer> Gestos(Element elemento) => (elemento as View)?.GestureRecognizers ?? (elemento as Span)?.GestureRecognizers ?? Enumerable.Empty<IGestureRecognizer>();

        static bool Visivel(Element elemento) => elemento == null || !(elemento is VisualElement v) || (v.IsVisible && Visivel(v.Parent));

        static bool Ativo(Element elemento) => elemento == null || !(elemento is VisualElement v) || (v.IsEnabled && Ativo(v.Parent));

        static double Numero(string texto) => double.Parse(texto, CultureInfo.InvariantCulture);
    }
}
