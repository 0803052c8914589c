namespace MiveVio.Core.Entities
{
    /// <summary>
    /// Enumerador das ações do menu
    /// </summary>
    public enum MenuAcao
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value matches no action.
        /// </summary>
        LoginConcessionaria = 1,
        InclusaoVendedor = 2,
        AlteracaoVendedor = 3,
        LoginVendedor = 4,
        LiberacaoTD = 5,
        CadastroApp = 6,
        AcaoInternaSynCRM = 7,
    }
}
