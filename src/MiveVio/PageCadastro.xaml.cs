/*
 * Runs a two-step sign-up popup. The user first confirms a CPF in layoutCPF, which is looked up
 * through UsuarioRepository. If no user is found, an empty form opens; if one is found, the form
 * is filled from it and newUser is switched off. OnEnviar then checks the form with
 * DadosInconsistentes and either inserts or updates the user. On success it stores the result in
 * App.Usuario. Both steps share one loadingPage instance, and App.UserCancelLogin tells the caller
 * whether the user backed out.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using MiveVio.Util;
using MiveVio.Views;
using MiveVio.Shared.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiveVio.Repository;
using Usuario = MiveVio.Shared.Entities.Usuario;
using MiveVio.SharedPages;

namespace MiveVio
{
    public partial class PageCadastro : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Created once in the constructor and used by both the CPF lookup and the final insert or
        /// update.
        /// </summary>
        private readonly UsuarioRepository repositorio;
        /// <summary>
        /// Starts true and is only cleared when the CPF lookup returns an existing user; OnEnviar
        /// uses it to choose between insert and update.
        /// </summary>
        private bool newUser = true;
        /// <summary>
        /// A single instance shown as a modal during the CPF lookup and again during sending.
        /// </summary>
        private PageLoading loadingPage = new PageLoading("Aguarde");
        /// <summary>
        /// Set by the two cancel handlers; the value "CPF" makes OnDisappearingAnimationBegin skip
        /// its closing animation.
        /// </summary>
        private string cancelationSource;

        public PageCadastro()
        {
            InitializeComponent();

            // The extra height is added on Android only.
            if (Device.RuntimePlatform == Device.Android)
            {
                txtDataNascimento.HeightRequest = txtDataNascimento.HeightRequest + 10;
                txtTelefone.HeightRequest = txtTelefone.HeightRequest + 10;
                txtCPF.HeightRequest = txtCPF.HeightRequest + 10;
            }
            // Resets the flag so that only the cancel handlers and the back button can leave it
            // set for this popup.
            App.UserCancelLogin = false;
            repositorio = new UsuarioRepository();
            txtNome.MaxLength(100);
            // The limit of 14 leaves room beyond the 11 digits kept while the field has focus, so
            // a formatted value still fits.
            txtCPF.MaxLength(14);
            txtEmail.MaxLength(100);
            txtTelefone.MaxLength(15);
            // The limit of 10 fits the dd/MM/yyyy text written back in cmdConfirmarCPF_Clicked.
            txtDataNascimento.MaxLength(10);

            // While editing, the field holds the value after SomenteNumeros and at most 11
            // characters.
            txtCPF.Focused += (sender, e) => txtCPF.Text = txtCPF.Valor().SomenteNumeros().Truncate(11);
            txtCPF.Unfocused += (sender, e) =>
            {
                if (!e.IsFocused)
                {
                    // On leaving the field, a valid CPF is shown formatted; an invalid one is left
                    // as the bare 11-character value, so DadosInconsistentes-style checks later
                    // see the same input.
                    if (txtCPF.Valor().ValidaCPF())
                        txtCPF.Text = txtCPF.Valor().FormataCPF();
                    else
                        txtCPF.Text = txtCPF.Valor().SomenteNumeros().Truncate(11);
                }
                else
                {
                    txtCPF.Text = txtCPF.Valor().SomenteNumeros().Truncate(11);
                }
            };

            txtTelefone.Focused += (sender, e) => txtTelefone.Text = txtTelefone.Valor().SomenteNumeros();
            // Once two characters are typed into txtDDD, focus moves to txtTelefone automatically.
            txtDDD.TextChanged += (sender, e) =>
            {
                if (txtDDD.Text?.Length == 2)
                {
                    txtTelefone.Focus();
                }
            };
            txtDataNascimento.TextChanged += (sender, e) =>
            {
                if (e.NewTextValue == e.OldTextValue)
                {
                    return;
                }
                // The first character typed (empty old text) never triggers the mask.
                if (string.IsNullOrEmpty(e.OldTextValue))
                    return;

                // Inserts the slashes of dd/MM/yyyy. Typing "1" then "2" gives "12", which becomes
                // "12/". Setting Text fires this handler again with length 3, which matches
                // neither case, so it does not loop. When backspacing from "12/" to "12", the old
                // text ends in "/", so the slash is not re-added.
                if (e.NewTextValue?.Length == 2 || e.NewTextValue?.Length == 5)
                {
                    if (e.OldTextValue.Substring(e.OldTextValue.Length - 1, 1) != "/")
                        txtDataNascimento.Text = e.NewTextValue + "/";
                }
            };
        }

        /// <summary>
        /// Sets the start state (shrunk or shifted, invisible) that OnAppearingAnimationEnd
        /// animates from; without it the controls would not animate in.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            cmdEnviar.Scale = 0.3;
            cmdEnviar.Opacity = 0;
            cmdCancelar.Scale = 0.3;
            cmdCancelar.Opacity = 0;
            txtNome.TranslationX = txtCPF.TranslationX = txtEmail.TranslationX = switchContato.TranslationX = txtDDD.TranslationX = txtTelefone.TranslationX = -10;
            txtNome.Opacity = txtCPF.Opacity = txtEmail.Opacity = switchContato.Opacity = txtDDD.Opacity = txtTelefone.Opacity = 0;
        }

        protected override async void OnAppearingAnimationEnd()
        {
            // Slides and fades the first fields in together. The inner delegate waits 200 ms
            // before animating DDD and phone, so they arrive slightly later, yet WhenAll still
            // waits for them too.
            await Task.WhenAll(
                            txtNome.TranslateTo(0, 0, 400, Easing.SpringOut),
                            txtNome.FadeTo(1, 250),
                            txtCPF.TranslateTo(0, 0, 400, Easing.SpringOut),
                            txtCPF.FadeTo(1, 250),
                            txtEmail.TranslateTo(0, 0, 400, Easing.SpringOut),
                            txtEmail.FadeTo(1, 250),
                            switchContato.TranslateTo(0, 0, 400, Easing.SpringOut),
                            switchContato.FadeTo(1, 250),
                            new Func<Task>(async () =>
                            {
                                await Task.Delay(200);
                                await Task.WhenAll(
                                    txtDDD.TranslateTo(0, 0, 400, Easing.SpringOut),
                                    txtDDD.FadeTo(1, 250),
                                    txtTelefone.TranslateTo(0, 0, 400, Easing.SpringOut),
                                    txtTelefone.FadeTo(1, 250)
                                    );
                            })()
                        );
            // The buttons grow and fade in only after every field animation has finished.
            await Task.WhenAll(
                                cmdEnviar.ScaleTo(1, 250),
                                cmdEnviar.FadeTo(1, 250),
                                cmdCancelar.ScaleTo(1, 250),
                                cmdCancelar.FadeTo(1, 250)
                              );
        }
        protected override async void OnDisappearingAnimationBegin()
        {
            // Cancelling from the CPF step closes the popup without this animation.
            if (cancelationSource == "CPF")
                return;

            // The completion source lets this method wait until the height animation's finished
            // callback, including its extra 300 ms pause, has run.
            var taskSource = new TaskCompletionSource<bool>();
            var currentHeight = layoutBackground.Height;
            await Task.WhenAll(
                                    txtNome.FadeTo(0, 250),
                                    txtCPF.FadeTo(0, 250),
                                    pickerSexo.FadeTo(0, 250),
                                    txtDataNascimento.FadeTo(0, 250),
                                    txtEmail.FadeTo(0, 250),
                                    txtDDD.FadeTo(0, 250),
                                    txtTelefone.FadeTo(0, 250),
                                    switchContato.FadeTo(0, 250),
                                    cmdEnviar.FadeTo(0, 250),
                                    cmdCancelar.FadeTo(0, 250)
                              );
            // Shrinks layoutBackground from its current height to 170 over 250 ms, stepping every
            // 16 ms.
            this.layoutBackground.Animate("HideAnimation", d =>
            {
                this.layoutBackground.HeightRequest = d;
            }
                                , start: currentHeight
                                , end: 170
                                , length: 250
                                , rate: 16
                                , easing: null
                                , finished: async (d, b) =>
                                {
                                    await Task.Delay(300);
                                    taskSource.TrySetResult(true);
                                }
                                );
            await taskSource.Task;
        }
        /// <summary>
        /// Returns true when the form is invalid, and shows only the first failing rule's message.
        /// For example, the name "Ana" has no space, so Split gives 1 part and the full-name
        /// message is shown. The birth date is optional and only checked when filled. DDD "01"
        /// fails the leading-zero rule and "10" is rejected explicitly. The terms switch is checked
        /// last.
        /// </summary>
        private bool DadosInconsistentes()
        {
            var errors = "";
            if (txtNome.Vazio())
            {
                errors = "Nome é obrigatório";
            }
            else if (txtNome.Valor().Split(' ').Length == 1)
            {
                errors = "É obrigatório informar seu nome completo";
            }
            else if (!string.IsNullOrEmpty(txtDataNascimento.Text) && !txtDataNascimento.Text.IsDate())
            {
                errors = "Data de nascimento inválida";
            }
            else if (!string.IsNullOrEmpty(txtDataNascimento.Text) && txtDataNascimento.Text.ToDateTime() > DateTime.Today)
            {
                errors = "Data de nascimento maior que a data atual";
            }
            else if (txtEmail.Vazio())
            {
                errors = "E-mail é obrigatório";
            }
            else if (!txtEmail.Valor().ValidaEmail())
            {
                errors = "E-mail inválido";
            }
            else if (txtTelefone.Vazio())
            {
                errors = "Telefone é obrigatório";
            }
            else if (txtDDD.Valor().Length < 2)
            {
                errors = "Informe um DDD com 2 digitos";
            }
            else if (txtDDD.Valor().StartsWith("0", StringComparison.InvariantCulture) || txtDDD.Valor() == "10")
            {
                errors = "DDD inválido";
            }
            else if (txtTelefone.Valor().Length < 8)
            {
                errors = "Telefone muito curto";
            }
            else if (!switchContato.IsToggled)
            {
                errors = "É necessário marcar o termo de aceite";
            }

            if (!string.IsNullOrEmpty(errors))
                this.AlertOK(errors);

            return !string.IsNullOrEmpty(errors);
        }
        private async void OnEnviar(object sender, EventArgs e)
        {
            // Connection and form checks run before the loading page is shown, so a failure leaves
            // the form open.
            if (await this.NoConnectionAsync(showMessage: true))
                return;

            if (DadosInconsistentes())
                return;

            try
            {
                string sexo = "";
                // The mapping is "Masculino" to "M" and any other selected item to "F"; with no
                // selection it stores "-".
                if (pickerSexo.SelectedIndex >= 0)
                {
                    sexo = pickerSexo.Items[pickerSexo.SelectedIndex];
                    sexo = sexo == "Masculino" ? "M" : "F";
                }
                else
                {
                    sexo = "-";
                }
                await App.NavigateModal(loadingPage);
                var usuario = new Usuario
                {
                    Id = txtCPF.Valor().SomenteNumeros(),
                    Nome = txtNome.Valor(),
                    Sexo = sexo,
                    DataNascimento = txtDataNascimento.Text.IsDate() ? txtDataNascimento.Text.ToDateTime() : Usuario.DATA_VAZIA,
                    Email = txtEmail.Valor().ToLower(),
                    DDD = txtDDD.Valor(),
                    Telefone = txtTelefone.Valor().SomenteNumeros(),
                    AceitaContatoEmail = switchContato.IsToggled,
                    AceitaContatoTelefone = true,
                    DataHoraCadastro = DateTime.Now

                };
                if (newUser)
                {
                    await repositorio.InsertUsuarioAsync(usuario);
                }
                else
                {
                    // App.Usuario here is the record loaded by cmdConfirmarCPF_Clicked, so these
                    // fields carry over values the form does not edit; this relies on the CPF step
                    // running first.
                    var oldUsuario = App.Usuario;
                    usuario.DataInformeVendedor = oldUsuario.DataInformeVendedor;
                    usuario.DataFinalizacaoTD = oldUsuario.DataFinalizacaoTD;
                    usuario.VendedorId = oldUsuario.VendedorId;

                    await repositorio.UpdateUsuarioAsync(usuario);
                }
                App.Usuario = usuario;
                Settings.DataHoraUltimoLogin = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                await ex.TrataException(this);
            }
            finally
            {
                // Closes every popup, including this page and the loading page, whether saving
                // worked or threw.
                await App.ClosePopupPages();
            }
        }
        private async void cmdConfirmarCPF_Clicked(object sender, EventArgs e)
        {
            if (await this.NoConnectionAsync(showMessage: true))
                return;

            if (txtCPF.Vazio())
            {
                await this.DisplayAlert("Atenção", "CPF é obrigatório", "OK");
                return;
            }
            if (!txtCPF.Valor().ValidaCPF())
            {
                await this.DisplayAlert("Atenção", "CPF inválido", "OK");
                return;
            }
            try
            {
                await App.NavigateModal(loadingPage);

                // Looks up by digits only, whatever formatting the field shows.
                var usuario = await repositorio.GetUsuarioPorCPF(txtCPF.Valor().SomenteNumeros());
                if (usuario == null)
                {
                    // New CPF: the CPF panel shrinks away and the empty form fades in. Send stays
                    // disabled until the terms switch is toggled.
                    await Task.WhenAll(
                        layoutCPF.ScaleTo(0, 250),
                        layoutCPF.FadeTo(0, 250),
                        layoutCadastro.FadeTo(1, 250)
                    );
                    cmdEnviar.IsEnabled = false;
                }
                else
                {
                    // Existing CPF: later sends update this record, and App.Usuario is set now so
                    // OnEnviar can copy its extra fields.
                    newUser = false;
                    App.Usuario = usuario;

                    txtNome.Text = usuario.Nome;
                    if (!string.IsNullOrEmpty(usuario.Sexo))
                        pickerSexo.SelectedItem = usuario.Sexo == "M" ? "Masculino" : "Feminino";
                    else
                        pickerSexo.SelectedIndex = -1;

                    if (usuario.DataNascimento != Usuario.DATA_VAZIA)
                        txtDataNascimento.Text = usuario.DataNascimento.ToString("dd/MM/yyyy");
                    else
                        txtDataNascimento.Text = string.Empty;

                    txtEmail.Text = usuario.Email;
                    txtDDD.Text = usuario.DDD;
                    txtTelefone.Text = usuario.Telefone;
                    switchContato.IsToggled = usuario.AceitaContatoEmail;
                    // Send is enabled only when the stored record already accepted the terms,
                    // matching switchContato_Toggled.
                    cmdEnviar.IsEnabled = usuario.AceitaContatoEmail;
                }
                App.UserCancelLogin = false;

                layoutCadastro.IsVisible = true;
                layoutCPF.IsVisible = false;
            }
            catch (Exception ex)
            {
                await ex.TrataException(this);
            }
            finally
            {
                // Unlike OnEnviar, only the loading page is closed here, so the form stays open.
                await App.ClosePopupPage(loadingPage);
            }
        }
        private async void cmdCancelarCPF_Clicked(object sender, EventArgs e)
        {
            App.UserCancelLogin = true;
            cancelationSource = "CPF";
            // Closes all popups; the "CPF" source skips the closing animation.
            await App.ClosePopupPages();
        }
        private async void OnCancelar(object sender, EventArgs args)
        {
            App.UserCancelLogin = true;
            cancelationSource = "Cadastro";
            await App.ClosePopupPages();
        }
        /// <summary>
        /// Returning true marks the back press as handled, so the popup stays open and only the
        /// cancel flag is set.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.UserCancelLogin = true;
            return true;
        }

        public async void exibirPoliticaPrivacidade_Tapped(object sender, EventArgs e)
        {
            var popup = new PoliticaPrivacidade();
            await Navigation.PushPopupAsync(popup);
            // Waits until the privacy-policy popup is closed before the handler completes.
            await popup.PageClosedTask;
        }

        /// <summary>
        /// Keeps Send usable only while the terms switch is on, the same rule DadosInconsistentes
        /// checks last.
        /// </summary>
        private void switchContato_Toggled(object sender, ToggledEventArgs e)
        {
            cmdEnviar.IsEnabled = e.Value;
        }
    }
}
